/*
 * Each test runs against a new SQLite test.db built from schema.sql, then checks the
 * CRM_APPLICATION rows, read back as one joined string.
 */
using Mono.Data.Sqlite;
using System;
using System.IO;
using Xunit;

namespace NORSATIX.Isor.Core.WcfService
{
    public class CoreServiceTests
    {
        SqliteConnection mDb = new SqliteConnection("Data Source=test.db");

        public CoreServiceTests()
        {
            // xUnit creates a new instance for each test, so deleting the file before Open gives
            // every test an empty database.
            File.Delete("test.db");
            mDb.Open();
            Execute(File.ReadAllText("schema.sql"));
        }

        object Execute(string sql)
        {
            using (var cmd = new SqliteCommand(sql, mDb))
                return cmd.ExecuteScalar();
        }

        object Rows()
        {
            // One inserted row reads as '1,2,3,Novak', and '|' separates further rows.
            return Execute("SELECT group_concat(LIMIT_UID || ',' || ID_LIMIT_VERSION || ',' || ID_USER || ',' || USER_NAME, '|') FROM CRM_APPLICATION");
        }

        [Fact]
        public void UploadApplication()
        {
            string error;
            Assert.True(new CoreService().UploadApplication("LimitUID=1;IdLimitVersion=2;idUser=3;userName=Novak", out error));
            // An empty string has no keys, so the lookup fails, nothing is inserted and only one
            // row is expected.
            Assert.False(new CoreService().UploadApplication("", out error));
            Assert.NotEmpty(error);
            Assert.Equal("1,2,3,Novak", Rows());
        }

        [Fact]
        public void CallUploadApplicationWin()
        {
            new CoreService().CallUploadApplicationWin(1, 2, 3, "Novak;s.r.o.");
            Assert.Equal("1,2,3,Novak;s.r.o.", Rows());
            Execute("DROP TABLE CRM_APPLICATION");
            // Assert.Throws matches the exact type, so a subclass of Exception would fail here.
            Assert.Throws<Exception>(() => new CoreService().CallUploadApplicationWin(1, 2, 3, "Novak"));
        }
    }
}
