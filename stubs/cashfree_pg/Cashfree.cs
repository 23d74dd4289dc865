// Stand-in for Cashfree's .NET SDK (cashfree_pg): only what event_thank_you_v2.aspx.cs calls.
// Orders are fetched from the Cashfree stand-in at the appSetting CashfreeURL, never from Cashfree's hosts.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using cashfree_pg.Apis;
using cashfree_pg.Model;

namespace cashfree_pg.Client
{
    public class Cashfree
    {
        public const int SANDBOX = 0;
        public const int PRODUCTION = 1;
        public static string XClientId;
        public static string XClientSecret;
        public static int XEnvironment = SANDBOX;

        public ApiResponse<OrderEntity> PGFetchOrder(string xApiVersion, string orderId, string xRequestId = null)
        {
            return new OrdersApi().FetchOrder(xApiVersion, orderId, xRequestId);
        }
    }

    public class ApiException : Exception
    {
        public int ErrorCode { get; }
        public string ErrorContent { get; }
        public ApiException(int errorCode, string message, string errorContent = null) : base(message)
        {
            ErrorCode = errorCode;
            ErrorContent = errorContent;
        }
    }

    public class ApiResponse<T>
    {
        public HttpStatusCode StatusCode { get; set; }
        public T Content { get; set; }
        public string RawContent { get; set; }
    }
}

namespace cashfree_pg.Model
{
    [DataContract]
    public class OrderEntity
    {
        [DataMember(Name = "cf_order_id")] public string cf_order_id { get; set; }
        [DataMember(Name = "order_id")] public string order_id { get; set; }
        [DataMember(Name = "order_status")] public string order_status { get; set; }
        [DataMember(Name = "order_amount")] public decimal order_amount { get; set; }
        [DataMember(Name = "order_currency")] public string order_currency { get; set; }
        [DataMember(Name = "payment_session_id")] public string payment_session_id { get; set; }
    }
}

namespace cashfree_pg.Apis
{
    using cashfree_pg.Client;

    public class OrdersApi
    {
        public ApiResponse<OrderEntity> FetchOrder(string xApiVersion, string orderId, string xRequestId)
        {
            string baseUrl = ConfigurationManager.AppSettings["CashfreeURL"];
            // A missing or empty CashfreeURL makes this stub throw ApiException with error code 0
            // before any request is sent. The real SDK has no such setting: it picks Cashfree's
            // own sandbox or production host from XEnvironment.
            if (string.IsNullOrEmpty(baseUrl)) throw new ApiException(0, "CashfreeURL is not set");
            var req = (HttpWebRequest)WebRequest.Create(baseUrl.TrimEnd('/') + "/pg/orders/" + Uri.EscapeDataString(orderId ?? ""));
            req.Method = "GET";
            req.Accept = "application/json";
            req.Headers["x-client-id"] = Cashfree.XClientId ?? "";
            req.Headers["x-client-secret"] = Cashfree.XClientSecret ?? "";
            req.Headers["x-api-version"] = xApiVersion ?? "";
            if (!string.IsNullOrEmpty(xRequestId)) req.Headers["x-request-id"] = xRequestId;
            try
            {
                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var ms = new MemoryStream())
                {
                    resp.GetResponseStream().CopyTo(ms);
                    ms.Position = 0;
                    var order = (OrderEntity)new DataContractJsonSerializer(typeof(OrderEntity)).ReadObject(ms);
                    return new ApiResponse<OrderEntity> { StatusCode = resp.StatusCode, Content = order, RawContent = System.Text.Encoding.UTF8.GetString(ms.ToArray()) };
                }
            }
            catch (WebException ex)
            {
                var resp = ex.Response as HttpWebResponse;
                string body = null;
                if (resp != null) using (var sr = new StreamReader(resp.GetResponseStream())) body = sr.ReadToEnd();
                throw new ApiException(resp != null ? (int)resp.StatusCode : 0, "Error calling PGFetchOrder: " + (body ?? ex.Message), body);
            }
        }
    }
}
