using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The Core web-API clients, called as the program calls them, against the web-API stand-in.
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class CoreServiceTests
    {
        /// <summary>
        /// One factory serves every test. The services take it on each call instead of holding it,
        /// so they can be built with null.
        /// </summary>
        private static readonly IHttpClientFactory Http = WebApiStandIn.HttpClientFactory;
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public async Task Sign_in_checks_the_password_and_the_pc_authorisation_is_always_refused()
        {
            var accounts = new AccountService(null);
            var reply = await WebApiStandIn.SignInAsync("operator", "op123456");
            // Roles and the administrator flag are compared as the raw strings the sign-in reply
            // carries.
            Assert.Equal("4,5,7", reply["roles"]);
            Assert.Equal("false", reply["isadministrator"]);
            // A wrong password gives a reply without an access_token key rather than an exception.
            Assert.False((await WebApiStandIn.SignInAsync("operator", "wrong")).ContainsKey("access_token"));

            // Even a valid operator token is answered with "noauthorization" for the PC token.
            Assert.Equal("noauthorization", await accounts.GetPCTokenAsync(Http, reply["access_token"], "machine-uuid"));
        }

        [Fact]
        public async Task Orders_are_listed_created_edited_and_deleted_and_a_duplicate_number_is_refused()
        {
            var token = await WebApiStandIn.TokenAsync();
            var orders = new OrderService(null);
            var no = Unique("T-");
            var post = new OrderPostModel { OrderNo = no, DeviceModeId = 1, DeliveryDate = "2026-03-01", Quantity = 5, CustomerName = "c" };

            // ValidOrderAsync is true once the number exists, so it is false before the create and
            // true after it. The second create with the same number is then refused with false.
            Assert.False(await orders.ValidOrderAsync(Http, token, post));
            Assert.True(await orders.CreateOrderAsync(Http, token, post));
            Assert.True(await orders.ValidOrderAsync(Http, token, post));
            Assert.False(await orders.CreateOrderAsync(Http, token, post));

            // Filtering on the unique number leaves exactly one row, which Assert.Single checks.
            var page = await orders.GetOrderPagedAsync(Http, token, new OrderRequestModel { OrderNo = no, OrderDate = "$$", Token = token, PageSize = 20 });
            var order = Assert.Single(page.Data);
            Assert.Equal("DC-100", order.DeviceMode);

            // The status of 1 posted here is read back as IsFinish 1.
            Assert.True(await orders.EditOrderAsync(Http, token, new OrderEditPostModel { Id = order.Id, OrderNo = no, DeviceModeId = 1, Quantity = 8, status = 1 }));
            var edited = await orders.GetOrderDetailAsync(Http, token, order.Id);
            Assert.Equal(8, edited.Quantity);
            Assert.Equal(1, edited.IsFinish);

            Assert.True(await orders.DeleteOrderAsync(Http, token, new OrderDeletePostModel { Id = order.Id }));
            // Once deleted, the detail is null and a second delete answers false.
            Assert.Null(await orders.GetOrderDetailAsync(Http, token, order.Id));
            Assert.False(await orders.DeleteOrderAsync(Http, token, new OrderDeletePostModel { Id = order.Id }));
        }

        [Fact]
        public async Task Solution_commands_come_back_decoded_when_asked_and_the_order_names_its_device_id_command()
        {
            var token = await WebApiStandIn.TokenAsync();
            var solutions = new SolutionService(null);
            var name = Unique("S-");
            Assert.True(await solutions.CreateSolutionAsync(Http, token, new SolutionPostModel { Name = name, IsEnabled = true }));
            // Like ValidOrderAsync, this answers true because the name now exists.
            Assert.True(await solutions.ValidSolutionAsync(Http, token, new SolutionPostModel { Name = name }));
            // Single throws unless the new name appears exactly once, which also yields the id for
            // the commands.
            int solutionId = (await solutions.GetSolutionsAsync(Http, token)).Single(s => s.Name == name).Id;

            Assert.True(await solutions.CreateSolutionCmdAsync(Http, token, new SolutionCmdPostModel { SolutionId = solutionId, CmdName = "ver", SendCmd = "plain" }));
            var cmd = Assert.Single((await solutions.GetSolutionCmdPagedAsync(Http, token, new SolutionCmdRequestModel { SolutionId = solutionId, CmdName = "$$", Token = token })).Data);
            // SolutionCmdNewForm.EditCmd encodes the fields itself before posting when Public.IsDecrypt is set.
            Assert.True(await solutions.EditSolutionCmdAsync(Http, token, new SolutionCmdEditPostModel { Id = cmd.Id, SolutionId = solutionId, CmdName = "ver", SendCmd = "A2468".Decrypt(), ReturnKey = "FW".Decrypt() }));

            // Passing true gives back the values from before Decrypt, so "A2468" comes back as
            // "A2468". Passing false gives the stored form unchanged.
            var decoded = await solutions.GetSolutionCmdDetailAsync(Http, token, cmd.Id, true);
            Assert.Equal("A2468", decoded.SendCmd);
            Assert.Equal("FW", decoded.ReturnKey);
            Assert.Equal("A2468".Decrypt(), (await solutions.GetSolutionCmdDetailAsync(Http, token, cmd.Id, false)).SendCmd);

            var idCmd = await solutions.GetSolutionCmdByOrderAsync(Http, token, "PO-2026-0001", false);
            Assert.Equal((int)CmdAttr.DeviceId, idCmd.CmdAttr);
            var steps = await solutions.GetSolutionCmdByAndProcessStepAsync(Http, token, 1, 2, false);
            // The steps must already arrive sorted by OrderSort. OrderBy is stable, so ties keep
            // their order and the comparison still holds.
            Assert.Equal(steps.OrderBy(c => c.OrderSort).Select(c => c.Id), steps.Select(c => c.Id));
            Assert.Contains(steps, c => c.Id == idCmd.Id);
        }

        [Fact]
        public async Task Process_steps_are_read_paged_and_deleted()
        {
            var token = await WebApiStandIn.TokenAsync();
            var processes = new ProductProcessService(null);
            // Seeded step 2 is an auto-test step with Param1 "1".
            var auto = await processes.GetProductProcessDetailAsync(Http, token, 2);
            Assert.Equal((int)ProcessType.AutoTest, auto.ProcessType);
            Assert.Equal("1", auto.Param1);

            var name = Unique("P-");
            Assert.True(await processes.CreateProductPackingProcessAsync(Http, token, new ProductPackingProcessPostModel { ProductLineId = 1, ProcessName = name, PackingQty = 10, OrderSort = 9 }));
            // A second packing step with the same name on the same line is refused, even without
            // an OrderSort.
            Assert.False(await processes.CreateProductPackingProcessAsync(Http, token, new ProductPackingProcessPostModel { ProductLineId = 1, ProcessName = name, PackingQty = 10 }));
            var page = await processes.GetProductProcessPagedAsync(Http, token, new ProductProcessRequestModel { LineId = 1, ProcessName = name, Token = token });
            var step = Assert.Single(page.Data);
            Assert.Equal((int)ProcessType.Packing, step.ProcessType);

            // Deletion goes by ProcessId, and the detail is then null.
            Assert.True(await processes.DeleteProductProcessAsync(Http, token, new ProductProcessDeletePostModel { ProcessId = step.ProcessId }));
            Assert.Null(await processes.GetProductProcessDetailAsync(Http, token, step.ProcessId));
        }

        [Fact]
        public async Task Submitted_test_results_come_back_in_the_reports()
        {
            // The operator's token is needed because the report below checks the operator's real
            // name as the creator.
            var token = await WebApiStandIn.TokenAsync("operator", "op123456");
            var results = new TestResultService(null);
            var productId = Unique("D");
            Assert.True(await results.SubmitTestResultAsync(Http, token, new TestResultModel
            {
                OrderId = 1, DeviceModeId = 1, ProcessId = 2, ProductId = productId, BarCode = "B" + productId, IsPass = true,
                Details = new List<TestResultDetailModel> { new TestResultDetailModel { ProductId = productId, IsPass = true, Result = "FW=1.0" } }
            }));
            var row = Assert.Single(await results.GetOrderProductTestDetailListAsync(Http, token, 1), r => r.ProductId == productId);
            Assert.Equal("自动测试", row.ProcessName);
            Assert.True(row.IsPass);
            Assert.Equal("FW=1.0", Assert.Single(await results.GetTestResultDetailByProductIdAsync(Http, token, productId)).Result);

            // A second record goes in through the per-product route with IsPass false. The report
            // filter then names two models separated by '|', and one of them is the model
            // submitted here.
            Assert.True(await results.SubmitProductTestResultAsync(Http, token, new ProductTestResultRequestModel { UserId = "operator", ProductModel = "联咏", ProductId = productId, IsPass = false }));
            var day = DateTime.Now.ToString("yyyy-MM-dd");
            // Today's date is used as both the start and the end, since the record was just
            // created.
            var report = await results.GetSigleTestProductListAsync(Http, token, new SigleTestProductRequestModel { ProductModel = "国科|联咏", customerID = "operator", startday = day, endday = day, PageSize = 100 });
            Assert.Equal("产线操作员", Assert.Single(report.Data, r => r.ProductId == productId).CreatorRealName);
        }

        [Fact]
        public async Task Mes_route_check_passes_only_after_the_previous_station_reported_ok()
        {
            // MESService takes neither a factory nor a token.
            var mes = new MESService();
            var sn = Unique("SN");
            // Before any report for this serial, the route check at PACK-01 fails, and a report
            // from an unknown station is refused.
            Assert.False((await mes.CheckRoutePassedAsync(sn, "PACK-01")).Success);
            Assert.False((await mes.SetTestDetailAsync(sn, "NO-SUCH", "启动测试", "OK", "")).Success);

            Assert.True((await mes.SetTestDetailAsync(sn, "FT-01", "启动测试", "OK", "")).Success);
            Assert.True((await mes.SetPcbaDataAsync(sn, "FT-01", "operator", "OK", "")).Success);
            // The check passes only after both the test detail and the PCBA data from FT-01 were
            // reported OK.
            Assert.True((await mes.CheckRoutePassedAsync(sn, "PACK-01")).Success);
        }

        [Fact]
        public async Task A_recharge_stays_unpaid_until_the_payment_is_made()
        {
            var token = await WebApiStandIn.TokenAsync("customer1", "cust1234");
            var accounts = new AccountService(null);
            // Sums the quantities of the paid (status 1) records, so the later checks hold
            // whatever earlier runs added. Casting to long keeps the sum from overflowing int.
            long paidBefore = (await accounts.GetRechargeRecordsAsync(Http, token)).Where(r => r.status == 1).Sum(r => (long)r.quantity);
            // An amount of 7 is refused with null rather than an exception.
            Assert.Null(await accounts.CreateRechargeOrderAsync(Http, token, Unique("R"), 7, "wechat"));

            var order = await accounts.CreateRechargeOrderAsync(Http, token, Unique("R"), 1000, "wechat");
            Assert.False(string.IsNullOrEmpty(order.qrContent));
            Assert.Equal(0, (await accounts.QueryRechargeOrderAsync(Http, token, order.orderNo)).status);
            // An unpaid order, at status 0, adds nothing to the paid total.
            Assert.Equal(paidBefore, (await accounts.GetRechargeRecordsAsync(Http, token)).Where(r => r.status == 1).Sum(r => (long)r.quantity));

            using (var client = new HttpClient())
            {
                Assert.True((await client.PostAsync(WebApiStandIn.BaseUrl + "/test/recharge/" + order.orderNo + "/pay", null)).IsSuccessStatusCode);
            }
            var paid = await accounts.QueryRechargeOrderAsync(Http, token, order.orderNo);
            Assert.Equal(1, paid.status);
            Assert.Equal(1000m, paid.amount);
            // After payment the status is 1, and the paid total grows by the 1000 charged.
            Assert.Equal(paidBefore + 1000, (await accounts.GetRechargeRecordsAsync(Http, token)).Where(r => r.status == 1).Sum(r => (long)r.quantity));
        }
    }
}
