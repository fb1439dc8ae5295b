// Stand-in for the licence service: /license/soap.php, SOAP rpc/encoded in the namespace urn:License_server, as the
// add-in's License_server proxy sends it. There is no licence database and no key passes: CheckLicense always
// answers Status=false, Message="NO_LIC", and RemoveUser always answers false.
using System;
using System.Linq;

namespace SugarCrmStandIn
{
    public sealed class LicenseService
    {
        public const string Ns = "urn:License_server";

        private static readonly string[] Arguments = { "application", "license_key", "crm_url", "crm_user", "client_info" };

        public (int Status, byte[] Body) Handle(byte[] body)
        {
            try
            {
                var request = SoapRequest.Parse(body);
                if (request.Method != "CheckLicense" && request.Method != "RemoveUser")
                {
                    return (500, SoapWriter.Fault(Ns, "SOAP-ENV:Client", "Operation '" + request.Method + "' is not defined in the WSDL for this service",
                        "The licence service has CheckLicense and RemoveUser."));
                }
                var missing = Arguments.Where(a => request.Arg(a).IsNull).ToList();
                if (missing.Count > 0)
                {
                    return (500, SoapWriter.Fault(Ns, "SOAP-ENV:Client", "Missing arguments", string.Join(", ", missing)));
                }
                if (request.Method == "CheckLicense")
                {
                    return (200, SoapWriter.Response(request.Method, Ns, w => w.Struct("return", "CheckLicense_return", () =>
                    {
                        w.Bool("Status", false);
                        w.String("Message", "NO_LIC");
                    })));
                }
                return (200, SoapWriter.Response(request.Method, Ns, w => w.Bool("return", false)));
            }
            catch (CrmError e)
            {
                return (500, SoapWriter.Fault(Ns, "SOAP-ENV:Client", e.ErrorName, e.Description));
            }
        }
    }
}
