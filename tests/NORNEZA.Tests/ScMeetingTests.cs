/*
 * Drives the SC safety meeting and minutes endpoints through the running program, checking results
 * in the tenant database through Db. Each fact starts with TenantWithPeopleAsync, which seeds a
 * workshop, a team below it and four users whose IDs are instance fields. Because xUnit builds a
 * new class instance for each test, every fact gets fresh IDs. The meeting fact walks a notice
 * through draft, sending, a leave request, text messages, the approval callback, cancellation and
 * deletion. The minutes fact walks through draft, submission, signing, the person in charge's
 * feedback and the host's judgement. A last fact checks who may send the messages by switching the
 * request's user with AsUser.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.Tests
{
    /// <summary>
    /// 006's safety meetings (SC/SCMTMeeting) and their minutes (SC/SCMtMeetingMinutes) through the program.
    /// </summary>
    [Collection("Program")]
    public class ScMeetingTests : ProgramTestBase
    {
        /// <summary>
        /// Initialized once per instance, so each fact has its own department, team and user IDs.
        /// </summary>
        private readonly Guid dep = Guid.NewGuid(), team = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();

        /// <summary>
        /// xUnit supplies the shared fixture, and the base class keeps it.
        /// </summary>
        public ScMeetingTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// A workshop (type 2) with a team below it: Me and A in the workshop, B in the team, C elsewhere.
        /// </summary>
        private async Task<string> TenantWithPeopleAsync()
        {
            // Fresh migrated tenant for the fact.
            var tenant = await program.MigratedTenantAsync();
            // The team's PARENT_ID links it under the workshop. C has no department, so C stays
            // out of the attendee proposals.
            Seed(tenant,
                new T_FM_DEPARTMENT { ID = dep, NAME = "Workshop", DEPARTMENT_TYPE = 2, ORG_ID = Org },
                new T_FM_DEPARTMENT { ID = team, NAME = "Team", DEPARTMENT_TYPE = 3, PARENT_ID = dep, ORG_ID = Org },
                new T_FM_USER { ID = Me, NAME = "Me", CODE = "me", DEPARTMENT_ID = dep, ORG_ID = Org },
                new T_FM_USER { ID = a, NAME = "A", CODE = "a", DEPARTMENT_ID = dep, ORG_ID = Org },
                new T_FM_USER { ID = b, NAME = "B", CODE = "b", DEPARTMENT_ID = team, ORG_ID = Org },
                new T_FM_USER { ID = c, NAME = "C", CODE = "c", ORG_ID = Org });
            // The tenant name is returned for the fact's later calls.
            return tenant;
        }

        /// <summary>
        /// The whole life of a meeting notice, from content choice to soft deletion.
        /// </summary>
        [Fact]
        public async Task MeetingIsPreparedSentAnsweredCancelledAndDeleted()
        {
            // Tenant with the workshop, the team and the four users.
            var tenant = await TenantWithPeopleAsync();
            // plan is a meeting the system created (JOBPLAN10), used for GetAPP, the multi-key
            // cancel and the refused delete. meeting is not stored until the first FullUpdate.
            Guid meeting = Guid.NewGuid(), plan = Guid.NewGuid(), name1 = Guid.NewGuid(), name2 = Guid.NewGuid();
            // name1 and name2 are the content names chosen below.
            Seed(tenant, new T_SC_MT_CONTENT_NAME { ID = name1, NAME = "Hazards", ORG_ID = Org }, new T_SC_MT_CONTENT_NAME { ID = name2, NAME = "Plans", ORG_ID = Org },
                new T_SC_MT_MEETING { ID = plan, ORG_ID = Org, MEETINGTYPE = SCMEETINGTYPE.WORK, STATUS = PFStandardStatus.Draft, CREACTTYPE = CREACTTYPEEnum.JOBPLAN10, USER_ID_ORIGINATOR = Me });

            // the contents chosen by name, the attendees proposed from the originator's department and the ones below
            var contents = (JArray)(await Ok(tenant, "api/SC/SCMTMeeting/GetListContent", new { Keyword = name1 + "," + name2, Parameter1 = meeting.ToString() }))["Data"];
            // Each chosen name comes back as a content row carrying its name.
            Assert.Equal(new[] { "Hazards", "Plans" }, contents.Select(t => (string)t["Nav_ContentName"]["NAME"]).OrderBy(t => t));
            // Each content row carries the meeting ID passed in Parameter1, although the meeting
            // is not saved yet.
            Assert.All(contents, t => Assert.Equal(meeting.ToString(), (string)t["MEETING_ID"]));
            // For a work meeting, attendees are proposed from the originator's workshop and the
            // team under it.
            var proposed = (JArray)(await Ok(tenant, "api/SC/SCMTMeeting/GetPAll", new { Keyword = meeting.ToString(), Parameter1 = ((int)SCMEETINGTYPE.WORK).ToString(), OrgId = Org }))["Data"];
            // A, B and Me are proposed; C is left out.
            Assert.Equal(new[] { "A", "B", "Me" }, proposed.Select(t => (string)t["Nav_User"]["NAME"]).OrderBy(t => t));
            // a system-made work meeting with no attendees gets the same proposal
            var app = (await Ok(tenant, "api/SC/SCMTMeeting/GetAPP", ById(plan)))["Data"];
            // The meeting type is shown under its display name.
            Assert.Equal("工作会", (string)app["MEETINGTYPESHOW"]);
            // GetAPP fills the plan's empty attendee list with the same three users.
            Assert.Equal(3, ((JArray)app["Nav_ListPAll"]).Count);

            // Each call makes a new row ID, so two calls for the same user give two distinct rows.
            object Pall(Guid user) => new { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, USER_ID = user, PERSONTYPE = (int)SCMEETINGPERSONTYPE.JOIN };
            // Attendees for the drafts and the send: Me and B.
            var palls = new[] { Pall(Me), Pall(b) };
            // Defaults to a special meeting with no host or recorder, starting two days from now.
            object Meeting(int status, object[] all, Guid? host = null, Guid? recorder = null, int type = (int)SCMEETINGTYPE.SPECIAL) => new
            {
                ID = meeting, ORG_ID = Org, DEPARTMENT_ID = dep, STATUS = status, MEETINGTYPE = type, LEVELVALUE = 2, USER_ID_ORIGINATOR = Me,
                USER_ID_HOST = host, USER_ID_RECORDER = recorder, BEGIN_TIME = DateTime.Now.AddDays(2).ToString("s"),
                Nav_ListPAll = all,
                Nav_ListMeetingContent = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, CONTENTNAME_ID = name1 }, new { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, CONTENTNAME_ID = name2 } },
            };
            // B listed twice is refused, and the message names row 2.
            Assert.Equal("参会人员：行2重复！", await Error(tenant, "api/SC/SCMTMeeting/FullUpdate", Meeting(0, new[] { Pall(b), Pall(b) }, a)));
            // A missing host is refused.
            Assert.Equal("请选择主持人！", await Error(tenant, "api/SC/SCMTMeeting/FullUpdate", Meeting(0, palls)));
            // With a host but type WORK, the topic check refuses the body. The SPECIAL call below
            // passes without that check.
            Assert.Equal("请选择会议主题！", await Error(tenant, "api/SC/SCMTMeeting/FullUpdate", Meeting(0, palls, a, type: (int)SCMEETINGTYPE.WORK)));
            // A special meeting with host A is saved as a draft.
            await Ok(tenant, "api/SC/SCMTMeeting/FullUpdate", Meeting(0, palls, a));
            using (var db = Db(tenant))
            {
                // The draft keeps its Draft status.
                Assert.Equal(PFStandardStatus.Draft, db.Set<T_SC_MT_MEETING>().Single(t => t.ID == meeting).STATUS);
                // Both attendee rows are stored.
                Assert.Equal(2, db.Set<T_SC_MT_MEETING_PALL>().Count(t => t.MEETING_ID == meeting));
                // Both content rows are stored.
                Assert.Equal(2, db.Set<T_SC_MT_MEETING_CONTENT>().Count(t => t.MEETING_ID == meeting));
                // No notices are sent for a draft.
                Assert.Empty(db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == meeting));
            }

            // sent: host and recorder join the list, everyone gets a notice; the originator's is done and counts as joined
            Assert.Equal("请选择记录人！", await Error(tenant, "api/SC/SCMTMeeting/FullUpdate", Meeting(10, palls, a)));
            // STATUS 10 sends the meeting, with A as host and B as recorder.
            await Ok(tenant, "api/SC/SCMTMeeting/FullUpdate", Meeting(10, palls, a, b));
            using (var db = Db(tenant))
            {
                // Sending moves it to Going and NORMAL20.
                var sent = db.Set<T_SC_MT_MEETING>().Single(t => t.ID == meeting);
                Assert.Equal((PFStandardStatus.Going, CREACTTYPEEnum.NORMAL20), (sent.STATUS, sent.CREACTTYPE));
                // A code starting with HY is assigned.
                Assert.StartsWith("HY", sent.CODE);
                // All attendee rows for the meeting.
                var all = db.Set<T_SC_MT_MEETING_PALL>().Where(t => t.MEETING_ID == meeting).ToList();
                // Four rows: Me and B as posted, plus a host row for A and a recorder row for B,
                // so B appears twice.
                Assert.Equal(4, all.Count);
                // The host row belongs to A.
                Assert.Equal(a, all.Single(t => t.PERSONNATURE == PersonNature.HOST).USER_ID);
                // The recorder row belongs to B.
                Assert.Equal(b, all.Single(t => t.PERSONNATURE == PersonNature.RECORDER).USER_ID);
                // The originator, Me, counts as already joined.
                Assert.Equal(JoinTaskResult.HaveJoin, all.Single(t => t.USER_ID == Me).JOINRESULT);
                // The notices with this form code.
                var tasks = db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == meeting && t.SOURCE_FORMCODE == "SC028_SHOWPRINT").ToList();
                // One notice per distinct user: three, although there are four attendee rows.
                Assert.Equal(new[] { "A", "B", "Me" }, tasks.Select(t => t.USER_NAME).OrderBy(t => t));
                // Every notice carries the same title.
                Assert.All(tasks, t => Assert.Equal("专题会参会通知", t.NOTICE_TITLE));
                // Me's own notice is already marked done.
                Assert.Equal(1, tasks.Single(t => t.USER_ID == Me).NOTICE_STATUS);
                // A's notice is still open.
                Assert.Equal(0, tasks.Single(t => t.USER_ID == a).NOTICE_STATUS);
            }

            // reading it back
            Assert.Equal(4, ((JArray)(await Ok(tenant, "api/SC/SCMTMeeting/GetSuit", ById(meeting, "Nav_ListPAll")))["Data"]["Nav_ListPAll"]).Count);
            // Reading the meeting back with its attendees' users and the host.
            var devlop = (await Ok(tenant, "api/SC/SCMTMeeting/GetSuitDevlop", ById(meeting, "Nav_ListPAll.Nav_User", "Nav_UserHost")))["Data"];
            // The host resolves to A.
            Assert.Equal("A", (string)devlop["Nav_UserHost"]["NAME"]);
            // B appears among the attendees.
            Assert.Contains("B", ((JArray)devlop["Nav_ListPAll"]).Select(t => (string)t["Nav_User"]["NAME"]));
            // One entry per attendee row.
            var joined = (JArray)(await Ok(tenant, "api/SC/SCMTMeeting/GetMeetingPAll", new { FilterGroup = new { Rules = new[] { new { Field = "MEETING_ID", Value = meeting.ToString() } } } }))["Data"];
            // B is listed twice, as attendee and as recorder.
            Assert.Equal(new[] { "A", "B", "B", "Me" }, joined.Select(t => (string)t["NAME"]).OrderBy(t => t));

            // an attendee asks for leave from the notice
            var myTask = Db(tenant).Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == meeting && t.USER_ID == Me).ID;
            // Parameter2 "20" asks for leave. Without a reason in Parameter3 the request is
            // refused.
            Assert.Equal("请填写请假备注！", await Error(tenant, "api/SC/SCMTMeeting/PAllCheck", new { Keyword = meeting.ToString(), Parameter1 = myTask.ToString(), Parameter2 = "20" }));
            // With the reason "Away", the leave request is accepted.
            await Ok(tenant, "api/SC/SCMTMeeting/PAllCheck", new { Keyword = meeting.ToString(), Parameter1 = myTask.ToString(), Parameter2 = "20", Parameter3 = "Away" });
            using (var db = Db(tenant))
            {
                // Me's attendee row is updated.
                var mine = db.Set<T_SC_MT_MEETING_PALL>().Single(t => t.MEETING_ID == meeting && t.USER_ID == Me);
                // The row records the leave and its reason.
                Assert.Equal((JoinTaskResult.AskForLeave, "Away"), (mine.JOINRESULT, mine.NOTJOINREASON));
            }

            // text messages: only where the service is opened
            Assert.Equal("暂未查询到短信开通信息！", await Error(tenant, "api/SC/SCMTMeeting/SendMsg", new { Keyword = meeting.ToString() }));
            // Enables text messages for the organisation, which the first SendMsg lacked.
            Seed(tenant, new T_SC_MT_CONFIG { ID = Guid.NewGuid(), ORG_ID = Org, IS_SENDMSG = true });
            // With messages enabled, SendMsg goes through.
            await Ok(tenant, "api/SC/SCMTMeeting/SendMsg", new { Keyword = meeting.ToString() });
            using (var db = Db(tenant))
            {
                // The meeting is flagged as sent.
                Assert.True(db.Set<T_SC_MT_MEETING>().Single(t => t.ID == meeting).IS_SENDED);
                // The message rows stored for the meeting.
                var notices = db.Set<T_FM_NOTICE>().Where(t => t.DATA_ID == meeting).ToList();
                // One message per distinct user.
                Assert.Equal(new[] { "A", "B", "Me" }, notices.Select(t => t.USERNAME).OrderBy(t => t));
                // All messages share one KEY.
                Assert.Single(notices.Select(t => t.KEY).Distinct());
                // Every title starts with the same prefix.
                Assert.All(notices, t => Assert.StartsWith("专题会参会通知[", t.TITLE));
            }

            // the approval's callback marks it approved
            Seed(tenant, new T_PF_APPROVE { ID = Guid.NewGuid(), ORG_ID = Org, DATA_ID = meeting, CODE = "AP1" });
            // With an approval row present, the callback returns true.
            Assert.True((bool)(await Ok(tenant, "api/SC/SCMTMeeting/MeetingNoticeBack?id=" + meeting, null))["Data"]);
            // The callback leaves the meeting Audited.
            Assert.Equal(PFStandardStatus.Audited, Db(tenant).Set<T_SC_MT_MEETING>().Single(t => t.ID == meeting).STATUS);

            // cancelled: the notices are closed and each attendee is told
            Assert.Equal("每次只能取消一条会议通知！", await Error(tenant, "api/SC/SCMTMeeting/Cancel", new { Keyword = meeting + "," + plan }));
            // A single key cancels the meeting.
            await Ok(tenant, "api/SC/SCMTMeeting/Cancel", new { Keyword = meeting.ToString(), OrgId = Org });
            using (var db = Db(tenant))
            {
                // The meeting is flagged as cancelled.
                Assert.True(db.Set<T_SC_MT_MEETING>().Single(t => t.ID == meeting).ISCANCEL);
                // All tasks for the meeting after cancelling.
                var tasks = db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == meeting).ToList();
                // Every attendance notice is cancelled and no longer has status 0. The user name
                // and status are included in the failure text.
                Assert.All(tasks.Where(t => t.NOTICE_TITLE == "专题会参会通知"), t => Assert.True(t.ISCANCEL && t.NOTICE_STATUS != 0, t.USER_NAME + t.NOTICE_STATUS));
                // Three cancellation notices, one per distinct user.
                Assert.Equal(3, tasks.Count(t => t.NOTICE_TITLE.EndsWith("【专题会】已取消")));
            }

            // a meeting the system set can't be deleted; this one goes (marked deleted) with its attendees and contents
            Assert.Equal("系统设置要召开的会议不能删除！", await Error(tenant, "api/SC/SCMTMeeting/FullDelete?id=" + plan, null));
            // The meeting that was sent can be deleted.
            await Ok(tenant, "api/SC/SCMTMeeting/FullDelete?id=" + meeting, null);
            using (var db = Db(tenant))
            {
                // IgnoreQueryFilters lifts any global query filter on the entity, so the
                // soft-deleted rows can still be read.
                Assert.True(db.Set<T_SC_MT_MEETING>().IgnoreQueryFilters().Single(t => t.ID == meeting).IS_DELETED);
                // The attendee rows are soft-deleted along with the meeting.
                Assert.All(db.Set<T_SC_MT_MEETING_PALL>().IgnoreQueryFilters().Where(t => t.MEETING_ID == meeting).ToList(), t => Assert.True(t.IS_DELETED));
                // The content rows are soft-deleted along with the meeting.
                Assert.All(db.Set<T_SC_MT_MEETING_CONTENT>().IgnoreQueryFilters().Where(t => t.MEETING_ID == meeting).ToList(), t => Assert.True(t.IS_DELETED));
            }
            // Deleting the same meeting again fails.
            Assert.False((bool)(await program.GetAsync(tenant, "api/SC/SCMTMeeting/FullDelete?id=" + meeting))["IsSuccessful"]);
        }

        /// <summary>
        /// Minutes of a special meeting: recorded, submitted, signed by the attendees, carried out
        /// by the person in charge and judged by the host.
        /// </summary>
        [Fact]
        public async Task MinutesAreRecordedSignedCarriedOutAndJudged()
        {
            // Tenant with the workshop, the team and the four users.
            var tenant = await TenantWithPeopleAsync();
            // deal is the resolution that needs handling; other is the one that does not.
            Guid meeting = Guid.NewGuid(), minutes = Guid.NewGuid(), deal = Guid.NewGuid(), other = Guid.NewGuid();
            // The meeting is Going, with A as host and Me as recorder, and four attendees
            // including C. The minutes start as a draft.
            Seed(tenant,
                new T_SC_MT_MEETING { ID = meeting, ORG_ID = Org, CODE = "HY1", MEETINGTYPE = SCMEETINGTYPE.SPECIAL, STATUS = PFStandardStatus.Going, LEVELVALUE = 2, USER_ID_ORIGINATOR = a, USER_ID_HOST = a, USER_ID_RECORDER = Me, BEGIN_TIME = DateTime.Now.AddHours(-2) },
                new T_SC_MT_MEETING_PALL { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, USER_ID = a, PERSONTYPE = SCMEETINGPERSONTYPE.JOIN, PERSONNATURE = PersonNature.HOST },
                new T_SC_MT_MEETING_PALL { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, USER_ID = Me, PERSONTYPE = SCMEETINGPERSONTYPE.JOIN, PERSONNATURE = PersonNature.RECORDER },
                new T_SC_MT_MEETING_PALL { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, USER_ID = b, PERSONTYPE = SCMEETINGPERSONTYPE.JOIN },
                new T_SC_MT_MEETING_PALL { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, USER_ID = c, PERSONTYPE = SCMEETINGPERSONTYPE.JOIN },
                new T_SC_MT_MEETING_MINUTES { ID = minutes, ORG_ID = Org, MEETING_ID = meeting, MEETINGTYPE = SCMEETINGTYPE.SPECIAL, STATUS = PFStandardStatus.Draft });
            // Includes Nav_User with a display name. Any user other than Me, A or B is given the
            // name C.
            object Person(Guid user) => new { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_MINUTES_ID = minutes, USER_ID = user, Nav_User = new { ID = user, NAME = user == Me ? "Me" : user == a ? "A" : user == b ? "B" : "C" } };
            // C is left out of the joined list.
            var joins = new[] { Person(Me), Person(a), Person(b) };
            // need decides whether a department, a person in charge (Me) and a deadline five days
            // out are set. opinion fills both OPINION and DEALBACK.
            object Detail(Guid id, bool need, string opinion = null, int status = 0, int effect = 0) => new
            {
                ID = id, ORG_ID = Org, MEETING_MINUTES_ID = minutes, RESOLUTION = need ? "Fix the rail" : "Noted", ISNEEDDEAL = need,
                DEAL_DEPARTMENT_ID = need ? dep : (Guid?)null, DEAL_USER_ID = need ? Me : (Guid?)null, LIMITDATETIME = need ? DateTime.Now.AddDays(5).ToString("s") : null,
                OPINION = opinion, DEALBACK = opinion, STATUS = status, DEALEFFECT = effect,
            };
            // Status, leave list and record text vary. Both resolutions are sent on every call.
            object Minutes(int status, object[] leave, string record = "Discussed") => new
            {
                ID = minutes, ORG_ID = Org, MEETING_ID = meeting, MEETINGTYPE = (int)SCMEETINGTYPE.SPECIAL, STATUS = status, MEETINGRECORD = record,
                Nav_ListPJoin = joins, Nav_ListPAskForLeave = leave, Nav_ListMinutesDetail = new[] { Detail(deal, true), Detail(other, false) },
            };
            // a draft keeps who came and the resolutions
            await Ok(tenant, "api/SC/SCMtMeetingMinutes/FullUpdate", Minutes(0, new object[0]));
            // The draft is checked directly in the database.
            using (var db = Db(tenant))
            {
                // The three joined rows are stored.
                Assert.Equal(3, db.Set<T_SC_MT_MEETING_PJOIN>().Count(t => t.MEETING_MINUTES_ID == minutes));
                // Both resolution rows are stored.
                Assert.Equal(2, db.Set<T_SC_MT_MEETING_MINUTES_DETAIL>().Count(t => t.MEETING_MINUTES_ID == minutes));
            }
            // submitted: every attendee must be accounted for
            Assert.Equal("以下人员参会情况丢失：C", await Error(tenant, "api/SC/SCMtMeetingMinutes/FullUpdate", Minutes(1, new object[0])));
            // With C on leave but an empty record, the submission is refused.
            Assert.Equal("会议记录不能为空！", await Error(tenant, "api/SC/SCMtMeetingMinutes/FullUpdate", Minutes(1, new[] { Person(c) }, "")));
            // Every attendee is now accounted for, and the record is filled in.
            await Ok(tenant, "api/SC/SCMtMeetingMinutes/FullUpdate", Minutes(1, new[] { Person(c) }));
            // Declared outside the block so the later sign call can use it.
            Guid mySign;
            // Checks the submission and stages the signing.
            using (var db = Db(tenant))
            {
                // C is stored as the one on leave.
                Assert.Equal(c, db.Set<T_SC_MT_MEETING_PASKFORLEAVE>().Single(t => t.MEETING_MINUTES_ID == minutes).USER_ID);
                // Me, the recorder, is flagged on the joined row.
                Assert.True(db.Set<T_SC_MT_MEETING_PJOIN>().Single(t => t.MEETING_MINUTES_ID == minutes && t.USER_ID == Me).ISRECORDRED);
                // Sign tasks go to those who joined: A, B and Me, but not C.
                var signs = db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == minutes && t.NOTICE_TITLE == "会议纪要签到").ToList();
                Assert.Equal(new[] { "A", "B", "Me" }, signs.Select(t => t.USER_NAME).OrderBy(t => t));
                // Me's sign task is kept for the sign call below.
                mySign = signs.Single(t => t.USER_ID == Me).ID;
                // the others sign first
                foreach (var t in signs.Where(t => t.USER_ID != Me))
                    t.NOTICE_STATUS = 1;
                // Marking the others' tasks done makes Me's signature the last one.
                db.SaveChanges();
            }
            // Reading the minutes back with the meeting and the resolutions.
            var develop = (await Ok(tenant, "api/SC/SCMtMeetingMinutes/GetDevelop", ById(minutes, "Nav_Meeting", "Nav_ListMinutesDetail")))["Data"];
            // The recorder's name comes through the meeting.
            Assert.Equal("Me", (string)develop["Nav_Meeting"]["Nav_UserRecorder"]["NAME"]);
            // The joined attendees come back with their users.
            Assert.Equal(new[] { "A", "B", "Me" }, develop["Nav_ListPJoin"].Select(t => (string)t["Nav_User"]["NAME"]).OrderBy(t => t));
            // C is listed as on leave.
            Assert.Equal("C", (string)develop["Nav_ListPAskForLeave"][0]["Nav_User"]["NAME"]);

            // the last to sign hands each resolution to its person in charge
            Assert.Equal("传参有误！", await Error(tenant, "api/SC/SCMtMeetingMinutes/MeetingMinutesSign", new { Keyword = meeting.ToString(), Parameter1 = mySign.ToString() }));
            // The last signature hands off the resolutions.
            await Ok(tenant, "api/SC/SCMtMeetingMinutes/MeetingMinutesSign", new { Keyword = minutes.ToString(), Parameter1 = mySign.ToString() });
            using (var db = Db(tenant))
            {
                // Only the resolution that needs handling yields a follow-up task.
                var carry = db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == minutes && t.NOTICE_TITLE == "会议纪要落实");
                // That task goes to Me, the person in charge, with form code SC030_1.
                Assert.Equal((Me, "SC030_1"), (carry.USER_ID, carry.SOURCE_FORMCODE));
                // No approval exists yet after signing.
                Assert.Equal(0, db.Set<T_PF_APPROVE>().Count(t => t.DATA_ID == minutes));
            }
            // Shows Me only the resolutions where Me is in charge.
            var mine = (await Ok(tenant, "api/SC/SCMtMeetingMinutes/GetByDetailDeal", ById(minutes, "Nav_ListMinutesDetail", "Nav_ListPJoin")))["Data"];
            // Only deal is returned, not other.
            Assert.Equal(deal.ToString(), (string)mine["Nav_ListMinutesDetail"].Single()["ID"]);
            // Before any feedback, asking for the effect form is refused.
            Assert.Equal("会议决议中所有整改责任人都提交了整改信息后，才能填写落实结果！", await Error(tenant, "api/SC/SCMtMeetingMinutes/GetDetailEffect", ById(minutes, "Nav_ListMinutesDetail")));

            // the person in charge reports back; the host is asked to judge
            object Deal(object detail) => new { ID = minutes, ORG_ID = Org, MEETING_ID = meeting, STATUS = 1, Nav_ListMinutesDetail = new[] { detail } };
            // Status 20 without an opinion is refused for row 1.
            Assert.Equal("第【1】行责任人意见不能未空！", await Error(tenant, "api/SC/SCMtMeetingMinutes/UpdateDeal", Deal(Detail(deal, true, null, 20))));
            // With the opinion "Done", the feedback is accepted.
            await Ok(tenant, "api/SC/SCMtMeetingMinutes/UpdateDeal", Deal(Detail(deal, true, "Done", 20)));
            using (var db = Db(tenant))
            {
                // The resolution is now in FEEDBACK.
                Assert.Equal(MINUTES_DETAIL_STATUS.FEEDBACK, db.Set<T_SC_MT_MEETING_MINUTES_DETAIL>().Single(t => t.ID == deal).STATUS);
                // The host, A, is asked to judge the effect.
                Assert.Equal(a, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == minutes && t.NOTICE_TITLE == "会议决议落实效果").USER_ID);
            }
            // Once the feedback is in, the effect form lists the one resolution.
            Assert.Single((await Ok(tenant, "api/SC/SCMtMeetingMinutes/GetDetailEffect", ById(minutes, "Nav_ListMinutesDetail")))["Data"]["Nav_ListMinutesDetail"]);

            // the host's judgement closes the minutes for approval; with no approval template it is approved at once and its
            // call-back (MeetingMinutesBack) completes them
            Assert.Equal("请选择第【1】行的落实效果！", await Error(tenant, "api/SC/SCMtMeetingMinutes/UpdateDealEffect", new { ID = minutes, ORG_ID = Org, MEETING_ID = meeting, STATUS = 30, Nav_ListMinutesDetail = new[] { Detail(deal, true, "Done", 20) } }));
            // With an effect given, the judgement is accepted and closes the minutes.
            await Ok(tenant, "api/SC/SCMtMeetingMinutes/UpdateDealEffect", new { ID = minutes, ORG_ID = Org, MEETING_ID = meeting, STATUS = 30, MEETINGRECORD = "Discussed", Nav_ListMinutesDetail = new[] { Detail(deal, true, "Done", 20, (int)DEALEFFECT.EFFECTIVE) } });
            using (var db = Db(tenant))
            {
                // The minutes after the judgement.
                var closed = db.Set<T_SC_MT_MEETING_MINUTES>().Single(t => t.ID == minutes);
                // The minutes are Complete.
                Assert.Equal(PFStandardStatus.Complete, closed.STATUS);
                // Exactly one approval exists for the minutes.
                var approve = db.Set<T_PF_APPROVE>().Single(t => t.DATA_ID == minutes);
                // The minutes' APPROVE_ID matches the approval, which carries codes HY11 and
                // SC030.
                Assert.Equal((closed.APPROVE_ID, "HY11", "SC030"), (approve.ID, approve.CODE, approve.APPROVE_CODE));
                // The two columns are projected first, and AsEnumerable moves the tuple and .Value
                // into memory, because EF cannot translate a value tuple into SQL.
                Assert.Equal((MINUTES_DETAIL_STATUS.RESPONSE, DEALEFFECT.EFFECTIVE), db.Set<T_SC_MT_MEETING_MINUTES_DETAIL>().Where(t => t.ID == deal).Select(t => new { t.STATUS, t.DEALEFFECT }).AsEnumerable().Select(t => (t.STATUS, t.DEALEFFECT.Value)).Single());
            }
        }

        /// <summary>
        /// Only the originator or the account whose CODE is admin may send text messages.
        /// </summary>
        [Fact]
        public async Task OnlyTheOriginatorOrTheAdminAccountSendsTheTextMessages()
        {
            // Tenant with the workshop, the team and the four users.
            var tenant = await TenantWithPeopleAsync();
            // meeting is originated by A; admin is an extra user.
            Guid meeting = Guid.NewGuid(), admin = Guid.NewGuid();
            // admin's CODE is "admin" but its name is Li. Messages are enabled, and B is the only
            // attendee.
            Seed(tenant, new T_FM_USER { ID = admin, NAME = "Li", CODE = "admin", ORG_ID = Org }, new T_SC_MT_CONFIG { ID = Guid.NewGuid(), ORG_ID = Org, IS_SENDMSG = true },
                new T_SC_MT_MEETING { ID = meeting, ORG_ID = Org, MEETINGTYPE = SCMEETINGTYPE.SPECIAL, USER_ID_ORIGINATOR = a, BEGIN_TIME = DateTime.Now.AddDays(1) },
                new T_SC_MT_MEETING_PALL { ID = Guid.NewGuid(), ORG_ID = Org, MEETING_ID = meeting, USER_ID = b });
            // AsUser replaces the userid and username headers, so each call runs as the given
            // user.
            Task<JObject> Send(Guid user, string name) => AsUser(tenant, HttpMethod.Post, "api/SC/SCMTMeeting/SendMsg", new { Keyword = meeting.ToString() }, user, userName: name);
            // a name that only holds the letters of the admin word gives no right
            Assert.Equal("只有发起人才有发送短信的权限！", (string)(await Send(Me, "Badminton"))["ErrorMessage"]);
            // The refused call wrote no message rows.
            Assert.Empty(Db(tenant).Set<T_FM_NOTICE>().Where(t => t.DATA_ID == meeting));
            // the admin account does, whatever its name
            Assert.True((bool)(await Send(admin, "Li"))["IsSuccessful"]);
            // The single message goes to B, the one attendee.
            Assert.Equal("B", Db(tenant).Set<T_FM_NOTICE>().Single(t => t.DATA_ID == meeting).USERNAME);
        }
    }
}
