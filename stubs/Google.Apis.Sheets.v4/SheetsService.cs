// Stand-in for the Google.Apis.Sheets.v4 client library, which no registry here serves.
// Only the members that this tool calls, built on the served Google.Apis runtime: real REST
// calls to v4/spreadsheets/... relative to the service's BaseUri.
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Sheets.v4.Data;
using Google.Apis.Util;

namespace Google.Apis.Sheets.v4
{
    public class SheetsService : BaseClientService
    {
        public SheetsService(Initializer initializer) : base(initializer)
        {
            Spreadsheets = new SpreadsheetsResource(this);
        }

        public override string Name => "sheets";

        public override string BaseUri => GetEffectiveUri(BaseUriOverride, "https://sheets.googleapis.com/");

        public override string BasePath => "";

        public override IList<string> Features => Array.Empty<string>();

        public virtual SpreadsheetsResource Spreadsheets { get; }

        public class Scope
        {
            public const string Spreadsheets = "https://www.googleapis.com/auth/spreadsheets";
        }
    }

    public class SpreadsheetsResource
    {
        private readonly IClientService _service;

        public SpreadsheetsResource(IClientService service)
        {
            _service = service;
            Values = new ValuesResource(service);
        }

        public virtual ValuesResource Values { get; }

        public virtual GetRequest Get(string spreadsheetId) => new GetRequest(_service, spreadsheetId);

        public class GetRequest : SheetsRequest<Spreadsheet>
        {
            public GetRequest(IClientService service, string spreadsheetId) : base(service, spreadsheetId) { }

            public override string MethodName => "get";

            public override string HttpMethod => "GET";

            public override string RestPath => "v4/spreadsheets/{spreadsheetId}";
        }

        public class ValuesResource
        {
            private readonly IClientService _service;

            public ValuesResource(IClientService service)
            {
                _service = service;
            }

            public virtual BatchUpdateRequest BatchUpdate(BatchUpdateValuesRequest body, string spreadsheetId) =>
                new BatchUpdateRequest(_service, body, spreadsheetId);

            public class BatchUpdateRequest : SheetsRequest<BatchUpdateValuesResponse>
            {
                private readonly BatchUpdateValuesRequest _body;

                public BatchUpdateRequest(IClientService service, BatchUpdateValuesRequest body, string spreadsheetId)
                    : base(service, spreadsheetId)
                {
                    _body = body;
                }

                public override string MethodName => "batchUpdate";

                public override string HttpMethod => "POST";

                public override string RestPath => "v4/spreadsheets/{spreadsheetId}/values:batchUpdate";

                protected override object GetBody() => _body;
            }
        }
    }

    /// <summary>
    /// A request on one spreadsheet: the id fills the {spreadsheetId} part of the path.
    /// </summary>
    public abstract class SheetsRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        protected SheetsRequest(IClientService service, string spreadsheetId) : base(service)
        {
            SpreadsheetId = spreadsheetId;
            InitParameters();
        }

        [RequestParameter("spreadsheetId", RequestParameterType.Path)]
        public virtual string SpreadsheetId { get; private set; }

        protected override void InitParameters()
        {
            base.InitParameters();
            RequestParameters.Add("spreadsheetId", new Parameter
            {
                Name = "spreadsheetId",
                IsRequired = true,
                ParameterType = "path",
            });
        }
    }
}

namespace Google.Apis.Sheets.v4.Data
{
    using Newtonsoft.Json;

    public class Spreadsheet
    {
        [JsonProperty("spreadsheetId")]
        public virtual string? SpreadsheetId { get; set; }
    }

    public class ValueRange
    {
        [JsonProperty("majorDimension")]
        public virtual string? MajorDimension { get; set; }

        [JsonProperty("range")]
        public virtual string? Range { get; set; }

        [JsonProperty("values")]
        public virtual IList<IList<object>>? Values { get; set; }
    }

    public class BatchUpdateValuesRequest
    {
        [JsonProperty("data")]
        public virtual IList<ValueRange>? Data { get; set; }

        [JsonProperty("valueInputOption")]
        public virtual string? ValueInputOption { get; set; }
    }

    public class BatchUpdateValuesResponse
    {
        [JsonProperty("spreadsheetId")]
        public virtual string? SpreadsheetId { get; set; }

        [JsonProperty("totalUpdatedCells")]
        public virtual int? TotalUpdatedCells { get; set; }
    }
}
