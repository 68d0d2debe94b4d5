/*
 * Hosts CoreService over HTTP SOAP (BasicHttpBinding) at the URI in the first argument, or a local
 * default, and serves it until Enter is pressed.
 */
using System;
using System.ServiceModel;

namespace NORSATIX.Isor.Core.WcfService
{
    class Program
    {
        static void Main(string[] args)
        {
            var host = new ServiceHost(typeof(CoreService), new Uri(args.Length > 0 ? args[0] : "http://localhost:8733/Core"));
            host.AddServiceEndpoint(typeof(ICoreService), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine(host.BaseAddresses[0]);
            Console.ReadLine();
            host.Close();
        }
    }
}
