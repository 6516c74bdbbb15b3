using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ServiceModel;

namespace MesProductLineSync
{
    [GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class productLine {
        
        private string codeField;
        
        private string departmentField;
        
        private string dwerksField;
        
        private string gxField;
        
        private string nameField;
        
        private string sectionField;
        
        private string zsgField;
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string dwerks {
            get {
                return this.dwerksField;
            }
            set {
                this.dwerksField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string gx {
            get {
                return this.gxField;
            }
            set {
                this.gxField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string section {
            get {
                return this.sectionField;
            }
            set {
                this.sectionField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public string zsg {
            get {
                return this.zsgField;
            }
            set {
                this.zsgField = value;
            }
        }
    }
    
    [GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="findProductLine", WrapperNamespace="http://webservice.vendor.example/", IsWrapped=true)]
    public class findProductLine {
    }
    
    [GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="findProductLineResponse", WrapperNamespace="http://webservice.vendor.example/", IsWrapped=true)]
    public class findProductLineResponse {
        
        [MessageBodyMemberAttribute(Namespace="", Order=0)]
        [XmlArrayAttribute()]
        [XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public productLine[] @return;
        
        public findProductLineResponse() {
        }
        
        public findProductLineResponse(productLine[] @return) {
            this.@return = @return;
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    public class MesSuggestUploadWebServiceClient : System.ServiceModel.ClientBase<MesSuggestUploadWebService>, MesSuggestUploadWebService {
        
        public MesSuggestUploadWebServiceClient() : 
                base(GetDefaultBinding(), GetDefaultEndpointAddress()) {
            this.Endpoint.Name = EndpointConfiguration.MesSuggestUploadWebServiceImplPort.ToString();
        }
        
        public MesSuggestUploadWebServiceClient(EndpointConfiguration endpointConfiguration) : 
                base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public MesSuggestUploadWebServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public MesSuggestUploadWebServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public MesSuggestUploadWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Threading.Tasks.Task<string> suggestUploadAsync(string ztmid, string aufnr) {
            return base.Channel.suggestUploadAsync(ztmid, aufnr);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<findProductLineResponse> MesProductLineSync.MesSuggestUploadWebService.findProductLineAsync(findProductLine request) {
            return base.Channel.findProductLineAsync(request);
        }
        
        public System.Threading.Tasks.Task<findProductLineResponse> findProductLineAsync() {
            findProductLine inValue = new findProductLine();
            return ((MesSuggestUploadWebService)(this)).findProductLineAsync(inValue);
        }
        
        public System.Threading.Tasks.Task<string> finishStorageForPdaProceduceAsync(string makeOrderId, string makeOrderNum, string poNumber, string soNumber, string plantId, string itemId, string warehouseCode, string wmWarehouseCode, string workOrderId, string workOrderNum, string locatorCode, string moQty, string lotNumber, string po) {
            return base.Channel.finishStorageForPdaProceduceAsync(makeOrderId, makeOrderNum, poNumber, soNumber, plantId, itemId, warehouseCode, wmWarehouseCode, workOrderId, workOrderNum, locatorCode, moQty, lotNumber, po);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.MesSuggestUploadWebServiceImplPort)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("找不到名称为“{0}”的终结点。", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.MesSuggestUploadWebServiceImplPort)) {
                return new System.ServiceModel.EndpointAddress("http://mes.customer.example/webservices/soap/mesSuggestUpload");
            }
            throw new System.InvalidOperationException(string.Format("找不到名称为“{0}”的终结点。", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return MesSuggestUploadWebServiceClient.GetBindingForEndpoint(EndpointConfiguration.MesSuggestUploadWebServiceImplPort);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return MesSuggestUploadWebServiceClient.GetEndpointAddress(EndpointConfiguration.MesSuggestUploadWebServiceImplPort);
        }
        
        public enum EndpointConfiguration {
            
            MesSuggestUploadWebServiceImplPort,
        }
    }
}
