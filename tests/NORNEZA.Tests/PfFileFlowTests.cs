/*
 * Drives the api/PF endpoints end to end through the shared Program fixture: file upload and
 * download, plain record CRUD on three routes, flow instances moving through a two-node scheme,
 * and chart-page configuration. Each test takes a newly migrated tenant, sends HTTP requests, then
 * reads that tenant's tables directly through RowsOf to check what the endpoints stored. Upload
 * builds multipart requests and Download returns the raw response so bytes and headers can be
 * checked. Flows seeds an organization and a scheme and creates flows through Add, which the
 * approval tests then move along.
 */
using System.Net.Http.Headers;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 005's files (the file store), flow instances and chart pages of api/PF.
    /// </summary>
    [Collection("Program")]
    public class PfFileFlowTests : ProgramTestBase
    {
        /// <summary>
        /// xUnit hands in the collection's shared fixture; the base class keeps it as program,
        /// which every helper here uses for requests and paths.
        /// </summary>
        public PfFileFlowTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Opens a new context for each call, so every read sees what earlier requests committed.
        /// IgnoreQueryFilters bypasses any global filters the context defines, which lets the
        /// signature and chart tests see rows whose IS_DELETED is set. AsNoTracking keeps the
        /// result a detached snapshot, and the using disposes the context before the list is
        /// returned.
        /// </summary>
        private List<T> RowsOf<T>(string tenant) where T : class
        {
            using var db = Db(tenant);
            return db.Set<T>().IgnoreQueryFilters().AsNoTracking().ToList();
        }

        /// <summary>
        /// Builds a filter body with one rule in an AND group, e.g. Rule("ID", ids[1]) gives {
        /// FilterGroup: { IsAnd: true, Rules: [ { Field: "ID", Operate: 1, Value: "&lt;the guid as
        /// text&gt;" } ] } }. Value goes through ToString, so Guid and int arguments arrive as
        /// strings; a null value throws before any request is sent.
        /// </summary>
        private static object Rule(string field, object value) => new { FilterGroup = new { IsAnd = true, Rules = new[] { new { Field = field, Operate = 1, Value = value.ToString() } } } };

        #region 文件

        /// <summary>
        /// A multipart upload of the given files with the form's fields.
        /// </summary>
        private async Task<JObject> Upload(string tenant, string action, Dictionary<string, string> fields, params (string name, string type, byte[] data)[] files)
        {
            // The action names the endpoint under api/PF/File/, e.g. "UploadFile" or
            // "UploadFileEditSign"; the tenant decides which database the request is routed to.
            var request = program.Request(HttpMethod.Post, tenant, "api/PF/File/" + action);
            var content = new MultipartFormDataContent();
            // Each form field becomes its own string part named by its key, which is how OrgId,
            // imgFileID and userID reach the endpoint.
            foreach (var field in fields)
                content.Add(new StringContent(field.Value), field.Key);
            foreach (var file in files)
            {
                // Every file goes under the same part name "file" with its own file name, so one
                // request can carry several files, as UploadFileToImage expects.
                var part = new ByteArrayContent(file.data);
                // The part's content type is what the endpoint stores as FILE_TYPE, which the
                // upload test compares afterwards.
                part.Headers.ContentType = new MediaTypeHeaderValue(file.type);
                content.Add(part, "file", file.name);
            }
            request.Content = content;
            var response = await program.Client.SendAsync(request);
            // The body is parsed as JSON whatever the status code, so refusals are read through
            // IsSuccessful and ErrorMessage; a non-JSON body makes Parse throw.
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Returns the response itself rather than JSON because the callers check raw bytes,
        /// content type and content disposition. A form given here becomes the body of the GET,
        /// which is how OrgId reaches GetFileFromWebApi; null sends no body.
        /// </summary>
        private async Task<HttpResponseMessage> Download(string tenant, string path, HttpContent form = null)
        {
            var request = program.Request(HttpMethod.Get, tenant, path);
            request.Content = form;
            return await program.Client.SendAsync(request);
        }

        /// <summary>
        /// Plain concatenation is used because FILE_PATH begins with '/', and Path.Combine would
        /// drop the store directory when its second argument is rooted. For example, the files
        /// folder plus "/a/b.png" gives ".../files/a/b.png".
        /// </summary>
        private string StorePath(string filePath) => Path.Combine(program.DataDir, "files") + filePath;

        [Fact]
        public async Task UploadFileStoresEachFileInTheFileStoreUnderItsImageGroup()
        {
            // The row counts below assume this tenant starts with no file rows.
            var tenant = await program.MigratedTenantAsync();
            var group = Guid.NewGuid();
            // Both payloads are arbitrary bytes; the test only checks that they come back
            // unchanged from disk.
            byte[] png = { 137, 80, 78, 71, 1, 2, 3 }, text = System.Text.Encoding.UTF8.GetBytes("plain text");
            // Given an imgFileID, the endpoint keeps it as the group id, which the next assert
            // checks.
            var first = await Upload(tenant, "UploadFile", new() { ["OrgId"] = Org.ToString(), ["imgFileID"] = group.ToString() }, ("photo.png", "image/png", png));
            Assert.True((bool)first["IsSuccessful"], first.ToString());
            Assert.Equal(group, (Guid)first["Data"]["imgFileID"]);
            // Without imgFileID a new group id is generated, so the two groups must differ.
            var second = await Upload(tenant, "UploadFile", new() { ["OrgId"] = Org.ToString() }, ("note.txt", "text/plain", text));
            var secondGroup = (Guid)second["Data"]["imgFileID"];
            Assert.NotEqual(group, secondGroup);

            var files = RowsOf<T_PF_FILE>(tenant);
            var imgFiles = RowsOf<T_PF_IMG_FILE>(tenant);
            var details = RowsOf<T_PF_IMG_FILE_DETAIL>(tenant);
            Assert.Equal(2, files.Count);
            // Each tuple pairs a group with the bytes, name and type uploaded into it, so both
            // uploads go through the same checks.
            foreach (var (id, data, name, type) in new[] { (group, png, "photo.png", "image/png"), (secondGroup, text, "note.txt", "text/plain") })
            {
                var img = imgFiles.Single(t => t.ID == id);
                Assert.Equal(name, img.FILE_NAME);
                var file = files.Single(t => t.ID == img.FILE_ID);
                Assert.Equal(type, file.FILE_TYPE);
                Assert.Equal(Org, file.ORG_ID);
                // the stored path is dated under the file store and ends with the kept extension
                Assert.Matches(@"^/\d{4}/\d{6}/\d{8}/\d{9}/\d{18}" + Path.GetExtension(name).Replace(".", @"\.") + "$", file.FILE_PATH);
                // Reads the stored file back through StorePath, proving the bytes were written at
                // the path the row records.
                Assert.Equal(data, File.ReadAllBytes(StorePath(file.FILE_PATH)));
                var detail = details.Single(t => t.IMG_FILE_ID == id);
                // A group holding a single file has one detail, numbered 1, pointing at that file.
                Assert.Equal((file.ID, 1), (detail.FILE_ID.Value, detail.NUM));
            }
            // without an organization nothing is stored
            var refused = await Upload(tenant, "UploadFile", new() { ["OrgId"] = "" }, ("x.png", "image/png", png));
            Assert.False((bool)refused["IsSuccessful"]);
            Assert.Contains("组织不允许为空", (string)refused["ErrorMessage"]);
            // The count is still 2, so the refused upload wrote no file row.
            Assert.Equal(2, RowsOf<T_PF_FILE>(tenant).Count);
        }

        [Fact]
        public async Task UploadFileToImageMakesAnImageGroupPerFile()
        {
            var tenant = await program.MigratedTenantAsync();
            // Two files in one request go to UploadFileToImage, which is expected to make a
            // separate group for each.
            var result = await Upload(tenant, "UploadFileToImage", new() { ["OrgId"] = Org.ToString() },
                ("a.jpg", "image/jpeg", new byte[] { 1, 2 }), ("b.jpg", "image/jpeg", new byte[] { 3, 4, 5 }));
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            var imgFiles = RowsOf<T_PF_IMG_FILE>(tenant);
            var files = RowsOf<T_PF_FILE>(tenant);
            var details = RowsOf<T_PF_IMG_FILE_DETAIL>(tenant);
            // Sorted before comparing, since the order the rows come back in is not fixed.
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, imgFiles.Select(t => t.FILE_NAME).OrderBy(t => t));
            // the answer names the last group; every detail points at its group and its file
            var last = imgFiles.Single(t => t.FILE_NAME == "b.jpg");
            // The answer's imgFileID and imgFilePath both describe the group of the last file
            // sent, b.jpg.
            Assert.Equal(last.ID, (Guid)result["Data"]["imgFileID"]);
            Assert.Equal(files.Single(t => t.ID == last.FILE_ID).FILE_PATH, (string)result["Data"]["imgFilePath"]);
            foreach (var img in imgFiles)
            {
                var detail = details.Single(t => t.IMG_FILE_ID == img.ID);
                Assert.Equal(img.FILE_ID, detail.FILE_ID);
                Assert.Equal(img.FILE_NAME, files.Single(t => t.ID == img.FILE_ID).FILE_NAME);
            }
            // Reading the answer's path from disk gives b.jpg's bytes, so the path belongs to the
            // last file.
            Assert.Equal(new byte[] { 3, 4, 5 }, File.ReadAllBytes(StorePath((string)result["Data"]["imgFilePath"])));
        }

        [Fact]
        public async Task UploadFileEditSignReplacesTheUsersSignature()
        {
            var tenant = await program.MigratedTenantAsync();
            // The user is seeded with a known ID so the form can name it as userID.
            var user = new T_FM_USER { ID = Guid.NewGuid(), CODE = "u1", NAME = "Signer", ORG_ID = Org };
            Seed(tenant, user);
            // The same fields go with both uploads, so the second replaces the first signature of
            // the same user.
            var fields = new Dictionary<string, string> { ["OrgId"] = Org.ToString(), ["userID"] = user.ID.ToString() };
            var first = await Upload(tenant, "UploadFileEditSign", fields, ("sign1.png", "image/png", new byte[] { 1 }));
            Assert.True((bool)first["IsSuccessful"], first.ToString());
            var second = await Upload(tenant, "UploadFileEditSign", fields, ("sign2.png", "image/png", new byte[] { 2 }));
            var signs = RowsOf<T_FM_USER_SIGN_FILE>(tenant);
            // Two rows remain because the earlier signature is flagged IS_DELETED rather than
            // removed; RowsOf ignores filters, so it is still read.
            Assert.Equal(2, signs.Count);
            // the earlier signature is removed, the new one points at the second upload
            Assert.True(signs.Single(t => t.IMG_FILE_ID == (Guid)first["Data"]["imgFileID"]).IS_DELETED);
            var live = signs.Single(t => !t.IS_DELETED);
            Assert.Equal((user.ID, (Guid)second["Data"]["imgFileID"]), ((Guid)live.USER_ID, (Guid)live.IMG_FILE_ID));
            // a form without the user id stores no signature
            var refused = await Upload(tenant, "UploadFileEditSign", new() { ["OrgId"] = Org.ToString() }, ("x.png", "image/png", new byte[] { 3 }));
            Assert.False((bool)refused["IsSuccessful"]);
            // The count stays at 2, so the refused upload added no signature row.
            Assert.Equal(2, RowsOf<T_FM_USER_SIGN_FILE>(tenant).Count);
        }

        [Fact]
        public async Task GetFileAndGetFileByNameSendTheStoredData()
        {
            var tenant = await program.MigratedTenantAsync();
            var ids = new[] { Guid.NewGuid(), Guid.NewGuid() };
            // These files are created through Update with FILE_DATA in the row itself, not through
            // an upload, so GetFile and GetFileByName read the bytes from the record.
            await Ok(tenant, "api/PF/File/Update", new { ID = ids[0], FILE_NAME = "one.sql", FILE_TYPE = "application/octet-stream", FILE_DATA = new byte[] { 9, 8, 7 } });
            await Ok(tenant, "api/PF/File/Update", new { ID = ids[1], FILE_NAME = "two.txt", FILE_TYPE = "text/plain", FILE_DATA = System.Text.Encoding.UTF8.GetBytes("two") });

            var byId = await Download(tenant, "api/PF/File/GetFile?id=" + ids[0]);
            Assert.Equal(new byte[] { 9, 8, 7 }, await byId.Content.ReadAsByteArrayAsync());
            Assert.Equal("application/octet-stream", byId.Content.Headers.ContentType.MediaType);
            // The content disposition carries the stored FILE_NAME as the download's file name.
            Assert.Equal("one.sql", byId.Content.Headers.ContentDisposition.FileName);
            var byName = await Download(tenant, "api/PF/File/GetFileByName?name=two.txt");
            Assert.Equal("two", await byName.Content.ReadAsStringAsync());
            Assert.Equal("text/plain", byName.Content.Headers.ContentType.MediaType);
            // an unknown file sends nothing
            Assert.Empty(await (await Download(tenant, "api/PF/File/GetFileByName?name=none.txt")).Content.ReadAsByteArrayAsync());
        }

        [Fact]
        public async Task FilesUploadedAreReadBackByIdPathAndFromTheStore()
        {
            var tenant = await program.MigratedTenantAsync();
            byte[] a = { 10, 20, 30 }, b = { 40, 50 };
            var groups = new List<Guid>();
            // Uploads a.png and then b.png and records the group ids in that order, so groups[0]
            // is a and groups[1] is b.
            foreach (var (name, data) in new[] { ("a.png", a), ("b.png", b) })
                groups.Add((Guid)(await Upload(tenant, "UploadFile", new() { ["OrgId"] = Org.ToString() }, (name, "image/png", data)))["Data"]["imgFileID"]);
            var imgFiles = RowsOf<T_PF_IMG_FILE>(tenant);
            // Each file row is found by going from its group to the group's FILE_ID.
            var fileA = RowsOf<T_PF_FILE>(tenant).Single(t => t.ID == imgFiles.Single(i => i.ID == groups[0]).FILE_ID);
            var fileB = RowsOf<T_PF_FILE>(tenant).Single(t => t.ID == imgFiles.Single(i => i.ID == groups[1]).FILE_ID);

            Assert.Equal(fileA.FILE_PATH, (string)(await program.GetAsync(tenant, "api/PF/File/GetFilePath?id=" + fileA.ID))["Data"]);
            // An unknown id gives an empty string as Data, not a failure.
            Assert.Equal("", (string)(await program.GetAsync(tenant, "api/PF/File/GetFilePath?id=" + Guid.NewGuid()))["Data"]);

            // GetFileByPath is given the file's id, and the bytes it sends are those uploaded as
            // b.png.
            var byPath = await Download(tenant, "api/PF/File/GetFileByPath?id=" + fileB.ID);
            Assert.Equal(b, await byPath.Content.ReadAsByteArrayAsync());
            Assert.Equal("image/png", byPath.Content.Headers.ContentType.MediaType);

            // Builds a new form for each request, so no HttpContent instance is sent twice.
            HttpContent OrgForm() => new FormUrlEncodedContent(new Dictionary<string, string> { ["OrgId"] = Org.ToString() });
            // The stored path holds slashes, so it is escaped to travel as one query value.
            var fromStore = await Download(tenant, "api/PF/File/GetFileFromWebApi?strfileName=a.png&strServerPath=" + Uri.EscapeDataString(fileA.FILE_PATH), OrgForm());
            Assert.Equal(a, await fromStore.Content.ReadAsByteArrayAsync());
            Assert.Equal("a.png", fromStore.Content.Headers.ContentDisposition.FileName);
            // a path leading out of the file store is refused like a missing file
            foreach (var path in new[] { "/../../../etc/hostname", fileA.FILE_PATH + ".gone" })
                Assert.Equal("需要下载的文件已不存在！", await (await Download(tenant, "api/PF/File/GetFileFromWebApi?strfileName=x&strServerPath=" + Uri.EscapeDataString(path), OrgForm())).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task GetFileSendsTheBytesOfAnUploadedFile()
        {
            var tenant = await program.MigratedTenantAsync();
            // Files stored by either upload action are read back through GetFile by their file id.
            foreach (var action in new[] { "UploadFileToImage", "UploadFile" })
            {
                var group = (Guid)(await Upload(tenant, action, new() { ["OrgId"] = Org.ToString() }, ("d.txt", "text/plain", new byte[] { 4, 5, 6 })))["Data"]["imgFileID"];
                // The group id from the answer leads through the image group row to the file id
                // GetFile takes.
                var id = RowsOf<T_PF_IMG_FILE>(tenant).Single(t => t.ID == group).FILE_ID;
                Assert.Equal(new byte[] { 4, 5, 6 }, await (await Download(tenant, "api/PF/File/GetFile?id=" + id)).Content.ReadAsByteArrayAsync());
            }
        }

        [Fact]
        public async Task GetFileFromWebApiReadsTheStoreWhenAConvertingHostIsSet()
        {
            var tenant = await program.MigratedTenantAsync();
            var group = (Guid)(await Upload(tenant, "UploadFile", new() { ["OrgId"] = Org.ToString() }, ("e.png", "image/png", new byte[] { 1, 3, 5 })))["Data"]["imgFileID"];
            var file = RowsOf<T_PF_FILE>(tenant).Single(t => t.ID == RowsOf<T_PF_IMG_FILE>(tenant).Single(i => i.ID == group).FILE_ID);
            // the converting host is a web address; the file is still read from this machine's store
            ConfigurationManager.AppSettings["SapInvokeHost"] = "http://127.0.0.1:1/";
            // The setting is static and shared by every test in the collection, so the finally
            // block puts it back even when an assert fails.
            try
            {
                var response = await Download(tenant, "api/PF/File/GetFileFromWebApi?strfileName=e.png&strServerPath=" + Uri.EscapeDataString(file.FILE_PATH));
                Assert.Equal(new byte[] { 1, 3, 5 }, await response.Content.ReadAsByteArrayAsync());
            }
            finally
            {
                ConfigurationManager.AppSettings["SapInvokeHost"] = "";
            }
        }

        #endregion

        #region 记录

        [Fact]
        public async Task RecordsOfFileFlowInstanceAndPageChartAreStoredAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            // The same CRUD checks run against the File, FlowInstance and PageChart routes.
            foreach (var route in new[] { "File", "FlowInstance", "PageChart" })
            {
                var api = "api/PF/" + route + "/";
                // The ids are kept as strings so they can be compared directly with the ID text
                // Get returns.
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() }.Select(t => t.ToString()).ToArray();
                foreach (var id in ids)
                    await Ok(tenant, api + "Update", new { ID = id });
                // Three rows were added through Update, so Entities returns all three.
                Assert.Equal(3, ((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]).Count);
                if (route != "PageChart")
                    Assert.Equal(3, ((JArray)(await Ok(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                // Three rows with Limit 2: the first page holds 2 rows and TotalCount reports all
                // 3.
                var page = await Ok(tenant, api + "Paged", new { Limit = 2 });
                Assert.Equal((2, 3), (((JArray)page["Data"]).Count, (int)page["TotalCount"]));
                // Page 2 with Limit 2 holds what is left of 3 rows, a single one.
                Assert.Single((JArray)(await Ok(tenant, api + "OrderPaged", new { Limit = 2, PageIndex = 2 }))["Data"]);
                Assert.Equal(ids[1], (string)(await Ok(tenant, api + "Get", Rule("ID", ids[1])))["Data"]["ID"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"]);
                // BatchDelete takes the ids as one comma-separated list; after deleting one and
                // then two, Entities is empty.
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"]);
                Assert.Empty((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]);
                // a malformed id
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=x"))["IsSuccessful"], route);
            }
        }

        #endregion

        #region 流程

        /// <summary>
        /// The scheme's content is this array as JSON; a new flow stops at the first node, one
        /// agreement moves it to the second, and one more ends it.
        /// </summary>
        private static readonly string[] Nodes = { "部门审批", "厂长审批" };

        /// <summary>
        /// A tenant with an organization, a flow scheme of two nodes, and the given number of flows sent through Add.
        /// </summary>
        private async Task<(string tenant, Guid scheme, List<T_PF_FLOW_INSTANCE> flows)> Flows(int count)
        {
            // Every call gets its own tenant, so the flows returned are exactly those made here.
            var tenant = await program.MigratedTenantAsync();
            var scheme = new T_PF_FLOW_SCHEME { ID = Guid.NewGuid(), ORG_ID = Org, SchemeContent = Newtonsoft.Json.JsonConvert.SerializeObject(Nodes) };
            Seed(tenant, new T_FM_ORGANIZATION { ID = Org, CODE = "O1", NAME = "Org" }, scheme);
            // Descriptions are "flow0", "flow1", and so on, so ordering by Description gives
            // creation order as long as count stays at 10 or less; "flow10" would sort before
            // "flow2". The tests use at most 3.
            for (var i = 0; i < count; i++)
                await Ok(tenant, "api/PF/FlowInstance/Add", new { InstanceSchemeId = scheme.ID, ORG_ID = Org, Description = "flow" + i });
            return (tenant, scheme.ID, RowsOf<T_PF_FLOW_INSTANCE>(tenant).OrderBy(t => t.Description).ToList());
        }

        /// <summary>
        /// Keeps only the given flow's history rows and orders them by CREATE_TIME, so the creation
        /// entry comes first.
        /// </summary>
        private static List<T_PF_FLOW_INSTANCE_OPER_HIS> History(List<T_PF_FLOW_INSTANCE_OPER_HIS> rows, Guid flow)
            => rows.Where(t => t.InstanceId == flow).OrderBy(t => t.CREATE_TIME).ToList();

        [Fact]
        public async Task AddSendsAFlowOnANewUserStoppingAtTheFirstNode()
        {
            var (tenant, scheme, flows) = await Flows(2);
            Assert.Equal(2, flows.Count);
            var users = RowsOf<T_FM_USER>(tenant);
            foreach (var flow in flows)
            {
                // A new flow sits at the first node with ActivityNum 0, IsFinish 0, and the scheme
                // and organization it was added with.
                Assert.Equal((scheme, "部门审批", 0, 0, Org), (flow.InstanceSchemeId.Value, flow.ActivityName, flow.ActivityNum, flow.IsFinish, flow.ORG_ID.Value));
                // Add makes a user in the flow's organization and records it as the flow's entity.
                Assert.Equal(("T_FM_USER", Org), (flow.EntityName, users.Single(t => t.ID == flow.EntityId).ORG_ID.Value));
                // The only history row after Add is the creation entry, its content built from a
                // fixed prefix and the description.
                Assert.Equal("【创建】" + flow.Description, History(RowsOf<T_PF_FLOW_INSTANCE_OPER_HIS>(tenant), flow.ID).Single().Content);
            }
            // without a scheme no flow is sent
            var noScheme = await program.PostAsync(tenant, "api/PF/FlowInstance/Add", new { ORG_ID = Org });
            Assert.False((bool)noScheme["IsSuccessful"]);
            Assert.Contains("流程模板不存在", (string)noScheme["ErrorMessage"]);
            // Still two flows, so the refused Add created nothing.
            Assert.Equal(2, RowsOf<T_PF_FLOW_INSTANCE>(tenant).Count);
            // without an organization not even the user is made
            var bare = await program.MigratedTenantAsync();
            // The bare tenant has no organization seeded and the body sends no ORG_ID; the error
            // comes back and no user row is written.
            var noOrg = await program.PostAsync(bare, "api/PF/FlowInstance/Add", new { InstanceSchemeId = scheme });
            Assert.Equal((false, "设置组织"), ((bool)noOrg["IsSuccessful"], (string)noOrg["ErrorMessage"]));
            Assert.Empty(RowsOf<T_FM_USER>(bare));
        }

        [Fact]
        public async Task PermitFlowAgreesRejectsAndDisagreesAndTellsTheStarterTheEnd()
        {
            var (tenant, _, flows) = await Flows(2);
            // As the asserts show, "1" moves the flow to the next node, "3" with a step returns it
            // to that step, and "2" ends it with IsFinish 3. The user fields are what the history
            // rows record as their author.
            async Task<JObject> Permit(Guid flow, string result, int? step = null)
                => await program.PostAsync(tenant, "api/PF/FlowInstance/PermitFlow", new { FlowInstanceId = flow.ToString(), VerificationFinally = result, VerificationOpinion = "ok " + result, NodeRejectStep = step, UserId = Me, UserName = "tester" });
            // Reads the row again each time, since RowsOf returns a snapshot.
            T_PF_FLOW_INSTANCE Flow(Guid id) => RowsOf<T_PF_FLOW_INSTANCE>(tenant).Single(t => t.ID == id);

            // agree, agree: past the last node the flow is finished
            Assert.True((bool)(await Permit(flows[0].ID, "1"))["IsSuccessful"]);
            // One agreement: ActivityNum goes from 0 to 1, the second node, and no notification is
            // sent while the flow is still open.
            Assert.Equal(("厂长审批", 1, 0), (Flow(flows[0].ID).ActivityName, Flow(flows[0].ID).ActivityNum, Flow(flows[0].ID).IsFinish));
            Assert.Empty(RowsOf<T_FM_NOTIFICATION_TASK>(tenant));
            await Permit(flows[0].ID, "1");
            // A second agreement passes the last node, so the flow is finished with IsFinish 1.
            Assert.Equal(("结束", 1), (Flow(flows[0].ID).ActivityName, Flow(flows[0].ID).IsFinish));
            // agree, reject to step 1, disagree
            await Permit(flows[1].ID, "1");
            // Rejecting to step 1 brings the flow from ActivityNum 1 back to 0, so steps are
            // counted from 1 while ActivityNum counts from 0.
            await Permit(flows[1].ID, "3", 1);
            Assert.Equal(("部门审批", 0, 0), (Flow(flows[1].ID).ActivityName, Flow(flows[1].ID).ActivityNum, Flow(flows[1].ID).IsFinish));
            await Permit(flows[1].ID, "2");
            Assert.Equal(3, Flow(flows[1].ID).IsFinish);

            var history = History(RowsOf<T_PF_FLOW_INSTANCE_OPER_HIS>(tenant), flows[1].ID);
            // Each entry holds the node's name and the result in brackets followed by the opinion,
            // "ok " plus the result code.
            Assert.Equal(new[] { "【创建】flow1", "【部门审批】【同意】ok 1", "【厂长审批】【驳回】ok 3", "【部门审批】【不同意】ok 2" }, history.Select(t => t.Content));
            // The creation entry is skipped because Add wrote it, not a PermitFlow call with these
            // user fields.
            Assert.All(history.Skip(1), t => Assert.Equal((Me, "tester"), (t.CreateUserId.Value, t.CreateUserName)));
            // each ended flow tells its starter (the session's user) how it ended
            var notices = RowsOf<T_FM_NOTIFICATION_TASK>(tenant).OrderBy(t => t.NOTICE_TITLE).ToList();
            // Notices are sorted by title so the comparison does not depend on row order.
            Assert.Equal(new[] { ("流程不同意：flow1", flows[1].ID), ("流程已完成：flow0", flows[0].ID) }, notices.Select(t => (t.NOTICE_TITLE, t.SOURCE_DATA_ID.Value)));
            Assert.All(notices, t => Assert.Equal(Me, t.USER_ID));

            // an ended flow, a step not yet reached and a missing flow id are refused
            var ended = await Permit(flows[0].ID, "1");
            Assert.Contains("流程已结束", (string)ended["ErrorMessage"]);
            var (tenant2, _, fresh) = await Flows(1);
            // The fresh flow is at its first node, ActivityNum 0; step 2 is the second node, which
            // it has not reached, so the reject is refused.
            var ahead = await program.PostAsync(tenant2, "api/PF/FlowInstance/PermitFlow", new { FlowInstanceId = fresh[0].ID.ToString(), VerificationFinally = "3", NodeRejectStep = 2 });
            Assert.Contains("只能驳回到已经过的节点", (string)ahead["ErrorMessage"]);
            var noId = await program.PostAsync(tenant, "api/PF/FlowInstance/PermitFlow", new { VerificationFinally = "1" });
            Assert.Equal((false, "流程ID 不允许为空"), ((bool)noId["IsSuccessful"], (string)noId["ErrorMessage"]));
        }

        [Fact]
        public async Task PassFlowByBatchAgreesEachFlowNamed()
        {
            var (tenant, _, flows) = await Flows(3);
            // The empty entry between the two commas names no flow, so only flows[0] and flows[2]
            // are passed.
            var result = await Ok(tenant, "api/PF/FlowInstance/PassFlowByBatch", new { Ids = flows[0].ID + ",," + flows[2].ID, UserId = Me, UserName = "tester" });
            Assert.True((bool)result["Data"]);
            var now = RowsOf<T_PF_FLOW_INSTANCE>(tenant).ToDictionary(t => t.ID);
            // flows[0] and flows[2] moved to ActivityNum 1 while flows[1] stayed at 0.
            Assert.Equal(new[] { 1, 0, 1 }, flows.Select(t => now[t.ID].ActivityNum));
            var history = RowsOf<T_PF_FLOW_INSTANCE_OPER_HIS>(tenant);
            Assert.Equal("【部门审批】【同意】批次审核通过", History(history, flows[2].ID).Last().Content);
            // flows[1] has only its creation entry, so the batch wrote nothing for it.
            Assert.Single(History(history, flows[1].ID));
            // passed past the last node, the flow tells its starter
            await Ok(tenant, "api/PF/FlowInstance/PassFlowByBatch", new { Ids = flows[0].ID.ToString(), UserId = Me, UserName = "tester" });
            Assert.Equal(("流程已完成：flow0", flows[0].ID), RowsOf<T_FM_NOTIFICATION_TASK>(tenant).Select(t => (t.NOTICE_TITLE, t.SOURCE_DATA_ID.Value)).Single());
            // no ids: nothing to pass
            Assert.False((bool)(await Ok(tenant, "api/PF/FlowInstance/PassFlowByBatch", new { Ids = "" }))["Data"]);
        }

        [Fact]
        public async Task GetFlowQueryFlowInstanceAndGetOperHistoryListReadTheFlows()
        {
            var (tenant, scheme, flows) = await Flows(3);
            // Moves flows[1] one node ahead so GetFlow has a state that differs from the other
            // flows.
            await Ok(tenant, "api/PF/FlowInstance/PermitFlow", new { FlowInstanceId = flows[1].ID.ToString(), VerificationFinally = "1" });

            // The keyword is the flow's id; the answer carries both the instance and its scheme.
            var flow = (await Ok(tenant, "api/PF/FlowInstance/GetFlow", new { Keyword = flows[1].ID.ToString() }))["Data"];
            Assert.Equal(("厂长审批", scheme), ((string)flow["Instance"]["ActivityName"], (Guid)flow["Scheme"]["ID"]));
            var missing = await program.PostAsync(tenant, "api/PF/FlowInstance/GetFlow", new { Keyword = Guid.NewGuid().ToString() });
            Assert.Contains("流程不存在", (string)missing["ErrorMessage"]);

            // newest first, paged; a record's id as keyword keeps its flows only
            var page = await program.PostAsync(tenant, "api/PF/FlowInstance/QueryFlowInstance", new { Limit = 2 });
            Assert.Equal(3, (int)page["TotalCount"]);
            // With Limit 2 the newest two come back, flow2 before flow1.
            Assert.Equal(new[] { "flow2", "flow1" }, page["Data"].Select(t => (string)t["Description"]));
            // Each flow got its own user from Add, so that user's id as keyword matches exactly
            // one flow.
            var ofRecord = await program.PostAsync(tenant, "api/PF/FlowInstance/QueryFlowInstance", new { Keyword = flows[0].EntityId.ToString(), Limit = 10 });
            Assert.Equal(flows[0].ID, (Guid)((JArray)ofRecord["Data"]).Single()["ID"]);

            var history = (JArray)(await Ok(tenant, "api/PF/FlowInstance/GetOperHistoryList", Rule("InstanceId", flows[1].ID)))["Data"];
            // Sorted by length so the order does not depend on the rows' times; the second entry
            // has no opinion because none was sent.
            Assert.Equal(new[] { "【创建】flow1", "【部门审批】【同意】" }, history.Select(t => (string)t["Content"]).OrderBy(t => t.Length));
        }

        [Fact]
        public async Task LoadUserRoleAndOrgCountWhatTheFilterKeeps()
        {
            var tenant = await program.MigratedTenantAsync();
            var org2 = Guid.NewGuid();
            // Two organizations, two users of Org and two roles of different PLATFORM_TYPE let
            // each endpoint's filter be checked.
            Seed(tenant, new T_FM_ORGANIZATION { ID = Org, CODE = "O1", NAME = "Org" }, new T_FM_ORGANIZATION { ID = org2, CODE = "O2", NAME = "Other" },
                new T_FM_USER { CODE = "u1", NAME = "Ann", ORG_ID = Org }, new T_FM_USER { CODE = "u2", NAME = "Bob", ORG_ID = Org },
                new T_FM_ROLE { PLATFORM_TYPE = 1, ORG_ID = Org }, new T_FM_ROLE { PLATFORM_TYPE = 2, ORG_ID = Org });
            var users = await program.PostAsync(tenant, "api/PF/FlowInstance/LoadUser", new { });
            // These endpoints answer with lower-case count and data keys, unlike the other
            // endpoints here.
            Assert.Equal(2, (int)users["count"]);
            Assert.Equal(new[] { "Ann", "Bob" }, users["data"].Select(t => (string)t["NAME"]).OrderBy(t => t));
            Assert.Equal("Bob", (string)(await program.PostAsync(tenant, "api/PF/FlowInstance/LoadUser", Rule("CODE", "u2")))["data"].Single()["NAME"]);
            var roles = await program.PostAsync(tenant, "api/PF/FlowInstance/LoadRole", Rule("PLATFORM_TYPE", 2));
            Assert.Equal((1, 2), ((int)roles["count"], (int)roles["data"].Single()["PLATFORM_TYPE"]));
            // With IgnoreOrgRule set, both seeded organizations are counted.
            var orgs = await program.PostAsync(tenant, "api/PF/FlowInstance/LoadOrg", new { IgnoreOrgRule = true });
            Assert.Equal(2, (int)orgs["count"]);
            Assert.Equal(new[] { "O1", "O2" }, orgs["data"].Select(t => (string)t["CODE"]).OrderBy(t => t));
        }

        #endregion

        #region 图表

        [Fact]
        public async Task GetChartPageConfigInfoGivesTheFormsChartsWithTheirOwnParams()
        {
            var tenant = await program.MigratedTenantAsync();
            var form = new T_PF_FORM { ID = Guid.NewGuid(), CODE = "F_CHART", NAME = "Charts", ORG_ID = Org };
            var other = new T_PF_FORM { ID = Guid.NewGuid(), CODE = "F_OTHER", ORG_ID = Org };
            // c1 and c2 belong to the form under test while c3 belongs to the other form, so c3
            // must not appear.
            var c1 = new T_PF_PAGE_CHART { LABEL = "c1", PAGE_FORM_ID = form.ID, ORG_ID = Org };
            var c2 = new T_PF_PAGE_CHART { LABEL = "c2", PAGE_FORM_ID = form.ID, ORG_ID = Org };
            var c3 = new T_PF_PAGE_CHART { LABEL = "c3", PAGE_FORM_ID = other.ID, ORG_ID = Org };
            // c1 gets two params, c2 none, and c3 one that must not leak into the result.
            var p1 = new T_PF_PAGE_CHART_PARAM { PAGE_CHART_ID = c1.ID, ORG_ID = Org };
            var p2 = new T_PF_PAGE_CHART_PARAM { PAGE_CHART_ID = c1.ID, ORG_ID = Org };
            Seed(tenant, form, other, c1, c2, c3, p1, p2, new T_PF_PAGE_CHART_PARAM { PAGE_CHART_ID = c3.ID, ORG_ID = Org });

            // Looking the form up by its id as Keyword or by its code as Parameter1 must give the
            // same model.
            foreach (var filter in new object[] { new { Keyword = form.ID.ToString() }, new { Parameter1 = "F_CHART" } })
            {
                var model = (await Ok(tenant, "api/PF/PageChart/GetChartPageConfigInfo", filter))["Data"];
                Assert.Equal(form.ID, (Guid)model["Nav_PageForm"]["ID"]);
                var charts = model["Nav_PageCharts"].ToDictionary(t => (string)t["LABEL"]);
                Assert.Equal(new[] { "c1", "c2" }, charts.Keys.OrderBy(t => t));
                Assert.Equal(new[] { p1.ID, p2.ID }.OrderBy(t => t), charts["c1"]["Nav_Params"].Select(t => (Guid)t["ID"]).OrderBy(t => t));
                // A chart without params still comes back, with an empty Nav_Params.
                Assert.Empty(charts["c2"]["Nav_Params"]);
            }
            // neither form id nor code, or a form that isn't there: no page
            foreach (var filter in new object[] { new { }, new { Parameter1 = "F_NONE" } })
                Assert.Null((await Ok(tenant, "api/PF/PageChart/GetChartPageConfigInfo", filter))["Data"]);
        }

        [Fact]
        public async Task PageChartDeleteRemovesTheChartsParams()
        {
            var tenant = await program.MigratedTenantAsync();
            // One param per chart is seeded, so each deletion's effect on params shows up
            // directly.
            var charts = Enumerable.Range(0, 3).Select(i => new T_PF_PAGE_CHART { LABEL = "c" + i, ORG_ID = Org }).ToList();
            Seed(tenant, charts.Cast<object>().Concat(charts.Select(c => new T_PF_PAGE_CHART_PARAM { PAGE_CHART_ID = c.ID, ORG_ID = Org })).ToArray());
            await program.GetAsync(tenant, "api/PF/PageChart/Delete?id=" + charts[0].ID);
            // Trailing empty entries in the id list are accepted and delete nothing more.
            Assert.True((bool)(await program.GetAsync(tenant, "api/PF/PageChart/BatchDelete?ids=" + charts[1].ID + ",,"))["IsSuccessful"]);
            var live = RowsOf<T_PF_PAGE_CHART_PARAM>(tenant).Where(t => !t.IS_DELETED).Select(t => t.PAGE_CHART_ID);
            // Only chart 2 is still live, and so is its param alone; the deleted charts took their
            // params with them.
            Assert.Equal(new[] { charts[2].ID }, live);
            Assert.Equal(new[] { "c2" }, RowsOf<T_PF_PAGE_CHART>(tenant).Where(t => !t.IS_DELETED).Select(t => t.LABEL));
            // a malformed id in the list deletes nothing
            Assert.False((bool)(await program.GetAsync(tenant, "api/PF/PageChart/BatchDelete?ids=" + charts[2].ID + ",x"))["IsSuccessful"]);
            // Still one live param: the malformed entry makes the whole batch fail, including the
            // valid id before it.
            Assert.Single(RowsOf<T_PF_PAGE_CHART_PARAM>(tenant).Where(t => !t.IS_DELETED));
        }

        [Fact]
        public async Task GetChartDataTestGivesFiveSeriesOverFiveCities()
        {
            var tenant = await program.MigratedTenantAsync();
            var data = (await Ok(tenant, "api/PF/PageChart/GetChartDataTest", new { }))["Data"];
            // The chart data has one x axis with these five category labels in this order.
            Assert.Equal(new[] { "北京", "上海", "广东", "南京", "天津" }, data["XAxis"].Single()["Data"].Select(t => (string)t));
            // Two y axes, with Max 1800 and 100.
            Assert.Equal(new[] { 1800.0, 100.0 }, data["YAxis"].Select(t => (double)t["Max"]));
            var series = (JArray)data["Data"];
            Assert.Equal(5, series.Count);
            Assert.All(series, s => Assert.Equal(5, s["Data"].Count()));
            // Exactly two series carry a Stack, and both share the same stack name.
            Assert.Equal(new[] { "广告类", "广告类" }, series.Where(s => s["Stack"] != null).Select(s => (string)s["Stack"]));
            var line = series.Last();
            // The last series is drawn on the second y axis (index 1) with ChartType 1.
            Assert.Equal(("测试2组1", 1, 1), ((string)line["Name"], (int)line["YAxisIndex"], (int)line["ChartType"]));
            // The last series' values stay within 0 to 99, and the first four's within 0 to 899.
            Assert.All(line["Data"], v => Assert.InRange((double)v["Value"], 0, 99));
            Assert.All(series.Take(4).SelectMany(s => s["Data"]), v => Assert.InRange((double)v["Value"], 0, 899));
        }

        [Fact]
        public async Task GetFileFromWebApiDownloadsOnAPlainGet()
        {
            var tenant = await program.MigratedTenantAsync();
            // Uploads a file whose stored path the download then names.
            var group = (Guid)(await Upload(tenant, "UploadFile", new() { ["OrgId"] = Org.ToString() }, ("c.png", "image/png", new byte[] { 7, 8, 9 })))["Data"]["imgFileID"];
            var file = RowsOf<T_PF_FILE>(tenant).Single(t => t.ID == RowsOf<T_PF_IMG_FILE>(tenant).Single(i => i.ID == group).FILE_ID);
            // A plain GET with no form and no converting host set still returns the stored bytes.
            var response = await Download(tenant, "api/PF/File/GetFileFromWebApi?strfileName=c.png&strServerPath=" + Uri.EscapeDataString(file.FILE_PATH));
            Assert.Equal(new byte[] { 7, 8, 9 }, await response.Content.ReadAsByteArrayAsync());
        }

        #endregion
    }
}
