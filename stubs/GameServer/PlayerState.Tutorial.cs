// Game server stand-in (not the real server): the tutorial part and the crash reports. The guide
// steps (the mainline and branch step bits the client saves with ACCOUNTSETGUIDESTEP) are kept for
// each account that signs in, by the open ID of its frames: a new account starts at step 0, the
// starting player's account has played a while and finished the mainline. The rest of the player's
// state stays shared. The crash reports a client sends at sign-in about its last run are printed
// with their account.
using System;
using System.Collections.Generic;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        /// <summary>The account the player has played a while with (typed on the login screen).</summary>
        public const string PlayedAccount = "10001";

        /// <summary>The open ID of the frame being answered (the platform's one-letter prefix and the account).</summary>
        public string Account = "";

        // Required (mainline) and triggered (branch) steps of each account signed in so far.
        private readonly Dictionary<string, ulong[]> guideSteps = new Dictionary<string, ulong[]>();

        partial void RegisterTutorial()
        {
            On<CSCrashReportReq>(EMessageCmd.CSMSG_CMD_CRASH_REPORT_REQ, req =>
            {
                // The client sends its build times 1000 plus the crash type (WICrashMonitor's last run state).
                Console.WriteLine("Crash report of {0}: type {1} (build {2}), time {3:u}", Account, req.crash_type % 1000, req.crash_type / 1000, DateTimeOffset.FromUnixTimeSeconds(req.crash_time).UtcDateTime);
                return new Answer(EMessageCmd.CSMSG_CMD_CRASH_REPORT_RES, new CSCrashReportRes { result = 0 });
            });
            KeyValuePair<System.Type, Handler> login = handlers[EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_REQ];
            On<CSAccountLoginReq>(EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_REQ, req =>
            {
                ulong[] steps;
                if (!guideSteps.TryGetValue(Account, out steps))
                {
                    // Every mainline step done for the played account; none for a new one.
                    steps = new ulong[] { Account.Length > 0 && Account.Substring(1) == PlayedAccount ? ulong.MaxValue : 0, 0 };
                    guideSteps[Account] = steps;
                }
                RequiredStep = steps[0];
                TriggeredStep = steps[1];
                return login.Value(req);
            });
            KeyValuePair<System.Type, Handler> setStep = handlers[EMessageCmd.CSMSG_CMD_ACCOUNTSETGUIDESTEP_REQ];
            On<CSAccountSetGuideStepReq>(EMessageCmd.CSMSG_CMD_ACCOUNTSETGUIDESTEP_REQ, req =>
            {
                Answer answer = setStep.Value(req);
                guideSteps[Account] = new ulong[] { RequiredStep, TriggeredStep };
                return answer;
            });
        }
    }
}
