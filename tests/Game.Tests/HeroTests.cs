using System;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>
/// Heroes as the player raises them from home: the training ground's Recruit item opens the
/// recruit window, a recruited hero's Strengthen opens the hero window, whose level, star and book
/// buttons reach the server stand-in; and the client's hero rules (OperationUtil) that keep the
/// player from what the player can't pay or isn't allowed.
/// </summary>
[Collection("Network")]
public class HeroTests : IDisposable
{
    private const string Recruit = "UI Root CommonGUI/Center/UIWinRecruit/";
    private const string Hero = "UI Root CommonGUI/Center/UIWinHeroInfo/";
    private const int GuanYu = (int)EUnitTypeID.GuanYu;
    private const int LuSu = (int)EUnitTypeID.LuSu;

    private readonly GameServer.GameServerHost server;

    public HeroTests()
    {
        Program.RealTime = false;
        server = StartTests.StartSplash();
        // The rules below meet a headquarters at level 1 (the starting player's is at level 2).
        server.Player.Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ).lvl = 1;
        StartTests.SignInHome();
        Assert.True(StartTests.FramesUntil(() => DataManager.Instance.GetHeroInfoByID(GuanYu) != null, 300));
    }

    public void Dispose()
    {
        StartTests.Unload();
        server.Stop();
    }

    private msg.HeroGrowthInfo Grown(int heroID)
    {
        return server.Player.Heroes.Find(h => h.data == heroID);
    }

    private static HeroInfo Info(int heroID)
    {
        return DataManager.Instance.GetHeroInfoByID(heroID);
    }

    private static void Send(Action request)
    {
        NetworkManager network = OnlineClient.Instance.TheNetworkManager;
        request();
        Assert.True(StartTests.FramesUntil(() => network.LastReceivedPkgSequenceID == network.LastSendPkgSequenceID, 300));
    }

    private static int SolidStars()
    {
        int stars = 0;
        foreach (Transform star in Program.Find(Hero + "starGrid").transform)
        {
            stars += star.name == "solidStar(Clone)" ? 1 : 0;
        }
        return stars;
    }

    [Fact]
    public void TheTrainingGroundRecruitsAHeroWhoseWindowRaisesHisLevelStarAndBook()
    {
        Unit ground = UnitManager.buildingList.Find(u => u.logicalUnit.data == (int)EUnitTypeID.ArtifactWorkshop);
        Vector3 seen = Vector3.zero;
        Assert.True(StartTests.FramesUntil(() => { Vector3 at = Camera.main.WorldToScreenPoint(ground.transform.position); bool still = (at - seen).sqrMagnitude < 1f; seen = at; return still; }, 300));
        Program.Run("touch " + ground.name, Console.Out);
        Program.Frames(10);
        PopupMenuItem recruit = Array.Find(ground.GetComponentsInChildren<PopupMenuItem>(), i => i.MenuItemType == EPopupMenuItemType.EPMIT_Recruit);
        Vector3 point = Camera.main.WorldToScreenPoint(recruit.transform.position);
        Program.Run("touch " + point.x + " " + point.y, Console.Out);
        const string item = Recruit + "militaryRecruitPanel/ScrollView/militaryGrid/OfficerItem(Clone)/";
        Assert.True(StartTests.FramesUntil(() => Program.Find(item + "recruitButton") != null, 300));
        // The items take their buttons' handlers in their Start, on the next frame.
        StartTests.FramesUntil(() => false, 10);
        Assert.Equal("Guan Yu", Label(item + "officerNameLabel"));
        Assert.Equal("25/10", Label(item + "progress/completeRatio"));

        Tap(item + "recruitButton");
        Assert.True(StartTests.FramesUntil(() => Info(GuanYu).HasBeenRecruited, 300));
        Tap(Recruit + "RecruitFeedback/OKBtn");
        Tap(item + "strengthenButton");
        Assert.Equal("LV 1", Label(Hero + "heroLv_Label"));

        // Level 1 -> 2 for 20 coins; star 1 -> 2 for 10 souls and a star piece.
        Tap(Hero + "lvUp_Btn");
        Assert.True(StartTests.FramesUntil(() => Label(Hero + "heroLv_Label") == "LV 2", 300));
        Assert.Equal(80, DataManager.Instance.PlayerBagData.Currency);
        Tap(Hero + "rightAttributePanel/starUp_Panel/starUp_Btn");
        Tap(Hero + "heroStarSuccess/okBtn");
        Assert.True(StartTests.FramesUntil(() => Grown(GuanYu).star == 2, 300));
        Assert.Equal(2, SolidStars());
        Assert.Equal(5, DataManager.Instance.PlayerBagData.GetPropCount((int)EPropID.GuanYuSoul));

        // The talent's first book from its two pages for 10 coins, then learnt.
        Tap(Hero + "rightAttributePanel/talentItems_Grid/TalentItem");
        Tap(Hero + "HeroBookPanel/BookCompositionPanel/BtnComposition");
        Assert.Equal("Art of War I", Label(Hero + "HeroBookPanel/BookInfoPanel/BookName"));
        Tap(Hero + "HeroBookPanel/BookInfoPanel/BtnLearnBook");
        Assert.True(StartTests.FramesUntil(() => Grown(GuanYu).books.Count == 1, 300));
        Assert.Equal(1, Info(GuanYu).TalentList[0].BookLevel);
        Assert.Equal(70, server.Player.Resources[(int)EResourceType.Currency]);
        Assert.Equal(0, DataManager.Instance.PlayerBagData.GetPropCount((int)EPropID.Book1_lvl1));

        // The next star asks 20 souls: the window refuses it with its message, and nothing is sent.
        Tap(Hero + "rightAttributePanel/starUp_Panel/starUp_Btn");
        Assert.EndsWith("Not enough souls for the next star.", Program.Find("UI Root CommonGUI/Top/MessageList/TextList").GetComponent<UITextList>().textLabel.text);
        Assert.Equal(2, Grown(GuanYu).star);
    }

    [Fact]
    public void TheHeroRulesStopWhatTheHeadquartersCoinsSoulsPagesAndHeroLevelDoNotAllow()
    {
        Send(() => OnlineClient.Instance.OnlineRequest_Home_OneRecruitOfficerInfo(LuSu));
        HeroInfo luSu = Info(LuSu);
        Assert.True(luSu.HasBeenRecruited);
        EHeroUpgradeLimit limit = EHeroUpgradeLimit.None;

        // Level 1 -> 2 for 20 coins; 2 -> 3 asks headquarters level 2 (the home's is 1): the client's
        // rule refuses it, and so does the server when asked anyway.
        Send(() => OnlineClient.Instance.OnlineRequest_Home_UpgradeHeroLevel(luSu));
        Assert.Equal(2, luSu.Level);
        Assert.False(OperationUtil.CanHeroUpgradeLevel(luSu, ref limit));
        Assert.Equal(EHeroUpgradeLimit.TownHallLevelLimit, limit);
        Send(() => OnlineClient.Instance.OnlineRequest_Home_UpgradeHeroLevel(luSu));
        Assert.Equal(2, Grown(LuSu).lvl);
        Assert.Equal(80, DataManager.Instance.PlayerBagData.Currency);

        // A star costs the souls of the present star: 10 for star 1, 20 for star 2 (15 left).
        Assert.True(OperationUtil.CanHeroUpgradeStar(luSu, ref limit));
        Send(() => OnlineClient.Instance.OnlineRequest_Home_UpgradeHeroStar(luSu));
        Assert.Equal(2, Grown(LuSu).star);
        Assert.False(OperationUtil.CanHeroUpgradeStar(luSu, ref limit));
        Assert.Equal(EHeroUpgradeLimit.SoulStarLimit, limit);

        // Book of Trade I from its two pages; the second level needs four pages, and the hero's
        // level 2 allows the talent's books up to level 2 (level 3 asks hero level 3).
        HeroTalentInfo talent = luSu.TalentList[0];
        int bookID = 0;
        EBookCombineLimt combineLimit = EBookCombineLimt.None;
        Assert.True(OperationUtil.CanBookCombined(luSu, talent, ref bookID, ref combineLimit));
        Send(() => OnlineClient.Instance.OnlineRequest_Home_AssembleBook(bookID));
        Assert.False(OperationUtil.CanBookCombined(luSu, talent, ref bookID, ref combineLimit));
        Assert.Equal(EBookCombineLimt.AlreadyCominbed, combineLimit);
        Assert.True(OperationUtil.CanBookLearned(luSu, talent));
        Send(() => OnlineClient.Instance.OnlineRequest_Home_LearnBook(LuSu, 1, talent.BookType, 1));
        Assert.False(OperationUtil.CanBookCombined(luSu, talent, ref bookID, ref combineLimit));
        Assert.Equal(EBookCombineLimt.SourceLimt, combineLimit);
        Assert.Equal(2, luSu.GetRequiredHeroLevelForTalent(talent.BookType, 2));
        Assert.Equal(3, luSu.GetRequiredHeroLevelForTalent(talent.BookType, 3));

        // A book learnt out of turn (level 3 before 2) is refused by the server.
        Send(() => OnlineClient.Instance.OnlineRequest_Home_LearnBook(LuSu, 1, talent.BookType, 3));
        Assert.Equal(1, Grown(LuSu).books[0].book_lvl);
    }
}
