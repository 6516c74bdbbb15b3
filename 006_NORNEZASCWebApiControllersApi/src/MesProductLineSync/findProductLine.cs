using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MesProductLineSync
{
    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "findProductLine", WrapperNamespace = "http://webservice.mes.example/", IsWrapped = true)]
    public class findProductLine
    {
        public findProductLine()
        {
        }
    }

    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "findProductLineResponse", WrapperNamespace = "http://webservice.mes.example/", IsWrapped = true)]
    public class findProductLineResponse
    {
        public findProductLineResponse()
        {
        }

        public findProductLineResponse(productLine[] @return)
        {
            this.@return = @return;
        }

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "", Order = 0)]
        [XmlArrayItem("item", Form = XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayAttribute()]
        public productLine[] @return;
    }
}
