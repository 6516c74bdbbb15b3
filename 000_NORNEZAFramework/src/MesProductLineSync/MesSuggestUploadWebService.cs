/*
 * WCF contract that MesSuggestUploadWebServiceClient calls through, with three async operations.
 * Each sets Action to empty, and ReplyAction "*" accepts a reply with any action.
 */
using System.ServiceModel;

namespace MesProductLineSync
{
    /// <summary>
    /// MES 服务的契约（MesSuggestUploadWebServiceClient 的通道）
    /// </summary>
    [ServiceContract(Namespace = "http://webservice.vendor.example/", ConfigurationName = "MesProductLineSync.MesSuggestUploadWebService")]
    public interface MesSuggestUploadWebService
    {
        /// <summary>
        /// Sends two strings and gets back a bare string. No serializer format is set, so WCF's
        /// default data-contract serializer is used.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        System.Threading.Tasks.Task<string> suggestUploadAsync(string ztmid, string aufnr);

        /// <summary>
        /// Only this operation uses XmlSerializer, which covers the wrapped request and response
        /// types and, with SupportFaults, faults.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        System.Threading.Tasks.Task<findProductLineResponse> findProductLineAsync(findProductLine request);

        /// <summary>
        /// Every field is sent as a string, including the quantity moQty.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        System.Threading.Tasks.Task<string> finishStorageForPdaProceduceAsync(string makeOrderId, string makeOrderNum, string poNumber, string soNumber, string plantId, string itemId, string warehouseCode, string wmWarehouseCode, string workOrderId, string workOrderNum, string locatorCode, string moQty, string lotNumber, string po);
    }
}
