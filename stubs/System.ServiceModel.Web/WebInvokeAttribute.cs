// Stand-in for the .NET Framework's System.ServiceModel.Web, which no registry serves for .NET 10:
// the attribute and the enum members that the ICMGPI* contracts use, compiled into BriteLix.
// The CMGPI server stand-in (stubs/CMGPIServer) reads these attributes to route requests.
using System;

namespace System.ServiceModel.Web
{
    public enum WebMessageBodyStyle
    {
        Bare,
    }

    public enum WebMessageFormat
    {
        Json,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebInvokeAttribute : Attribute
    {
        public string Method { get; set; }
        public WebMessageBodyStyle BodyStyle { get; set; }
        public WebMessageFormat RequestFormat { get; set; }
        public WebMessageFormat ResponseFormat { get; set; }
        public string UriTemplate { get; set; }
    }
}
