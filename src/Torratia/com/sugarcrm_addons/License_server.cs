namespace Torratia.com.sugarcrm_addons {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3190.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="License_serverBinding", Namespace="urn:License_server")]
    public partial class License_server : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public License_server() {
            this.Url = global::Torratia.Properties.Settings.Default.Torratia_com_sugarcrm_addons_License_server;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:License_server#CheckLicense", RequestNamespace="urn:License_server", ResponseNamespace="urn:License_server")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public CheckLicense_return CheckLicense(string application, string license_key, string crm_url, string crm_user, string client_info) {
            object[] results = this.Invoke("CheckLicense", new object[] {
                        application,
                        license_key,
                        crm_url,
                        crm_user,
                        client_info});
            return ((CheckLicense_return)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:License_server#RemoveUser", RequestNamespace="urn:License_server", ResponseNamespace="urn:License_server")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool RemoveUser(string application, string license_key, string crm_url, string crm_user, string client_info) {
            object[] results = this.Invoke("RemoveUser", new object[] {
                        application,
                        license_key,
                        crm_url,
                        crm_user,
                        client_info});
            return ((bool)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="urn:License_server")]
    public partial class CheckLicense_return {
        
        /// <remarks/>
        public bool Status;
        
        /// <remarks/>
        public string Message;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3190.0")]
    public delegate void CheckLicenseCompletedEventHandler(object sender, CheckLicenseCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3190.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CheckLicense_return Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CheckLicense_return)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3190.0")]
    public delegate void RemoveUserCompletedEventHandler(object sender, RemoveUserCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3190.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RemoveUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RemoveUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

}
