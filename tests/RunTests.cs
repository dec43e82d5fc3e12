/*
 * Exercises the runner itself. StartRun loads a past-tutorial, signed-in save, closes the version
 * info with Escape and presses start. Item builds a bare ItemBase subclass in code: each public
 * Transform or GameObject field gets a fresh child, and the item is placed z units ahead of the
 * player before InitData runs. Hit adds a typed hit box, lets one frame enable it, and passes it
 * to PlayerController.OnTriggerEnter. Tests then advance time through Harness.Wait or raw
 * EngineHost.Step frames and check GameData counters, GameTime, the panel on top, and the saved
 * Player string in PlayerPrefs.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 16, 17, 23 (after a run), 25-31, 34: the run from the main interface, pause, the player's hits,
/// revive, the guide after a run, the run clock and the run-time items built in the scene.
/// </summary>
public class RunTests
{
    static GameData Data { get { return GameData.Instance; } }
    static GameTime Clock { get { return GameTime.Instance; } }

    /// <summary>A past-tutorial save (plus save sections), the version info closed, and a run started from the
    /// main interface's start button.</summary>
    static void StartRun(string sections = "")
    {
        // Signed keeps the sign-in panel closed, so the Escape that follows closes the version
        // info and nothing else.
        Harness.Start(Harness.PastTutorial + Harness.Signed + sections);
        Harness.Run("key Escape");
        Harness.Run("click BottomParts.StartGameOnClick");
        // Half a second lets the run get going; the first test expects the player past z 2 by
        // then.
        Harness.Wait(0.5f);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Steps the engine one fixed frame at a time, counted in frames rather than seconds.
            EngineHost.Step(Program.FrameTime);
        }
    }

    /// <summary>An item built from its class z units ahead of the player (a child per Transform/GameObject
    /// field), set up, then enabled and given InitData as the track does.</summary>
    static T Item<T>(float z, int id, Action<T> setUp = null) where T : ItemBase
    {
        // The object is built inactive, so the fields and setUp are all in place before it is
        // enabled.
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T item = go.AddComponent<T>();
        // Only public fields of type Transform or GameObject get a child, named after the field.
        // For example, CoinProp's singleTran and double1Tran become children the tests read.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Transform) || field.FieldType == typeof(GameObject))
            {
                Transform child = new GameObject(field.Name).transform;
                child.SetParent(go.transform);
                // The cast to object lets the conditional choose between a Transform and a
                // GameObject.
                field.SetValue(item, field.FieldType == typeof(Transform) ? child : (object)child.gameObject);
            }
        }
        if (setUp != null)
        {
            setUp(item);
        }
        // Placed relative to the player's current position, so z is a distance ahead along the
        // track.
        go.transform.position = PlayerController.Instance.selfTran.position + new Vector3(0, 0, z);
        go.SetActive(true);
        item.InitData(id);
        return item;
    }

    /// <summary>An item a few units ahead with a hit box of the type; once ItemBase has turned the box on,
    /// the player runs into it and the physics reports the hit.</summary>
    static T Hit<T>(ItemColliderType.ColType type, int id) where T : ItemBase
    {
        ItemColliderType box = null;
        T item = Item<T>(3, id, i =>
        {
            // The box is named from its type plus BoxClider and parented during setUp, before the
            // item is enabled.
            box = new GameObject(type + "BoxClider").AddComponent<ItemColliderType>();
            box.colType = type;
            box.transform.SetParent(i.transform);
        });
        // One frame is enough here: at 3 units ahead, the first check after enabling turns the box
        // on, as the collider test also shows.
        Frames(1);
        Assert.True(box.GetComponent<BoxCollider>().enabled);
        // Calls the trigger handler directly with the box's collider instead of waiting for
        // physics to move the player into it.
        PlayerController.Instance.OnTriggerEnter(box.GetComponent<BoxCollider>());
        return item;
    }

    static float PlayerZ
    {
        get { return PlayerController.Instance.selfTran.position.z; }
    }

    [Fact]
    public void MainStartButtonRunsBackKeyPausesWithTheTaskCancelResumesSureEndsForMain()
    {
        StartRun();
        Assert.Equal(PanelType.GameUIPanel, Harness.Top);
        Assert.True(PlayerZ > 2);
        // Escape during a run opens the pause panel. The clock and position taken right after must
        // be unchanged a second later.
        Harness.Run("key Escape");
        float stopped = Clock.RunTime;
        float z = PlayerZ;
        Harness.Wait(1);
        PausePanel pause = Harness.Panel<PausePanel>(PanelType.PausePanel);
        Assert.Equal(PanelType.PausePanel, Harness.Top);
        Assert.Equal("在一局中收集100个能量石", pause.taskDesc.text);
        Assert.Equal("0/100", pause.taskDetailProgressText.text);
        // Exact equality, not a range: paused frames add nothing to RunTime.
        Assert.Equal(stopped, Clock.RunTime);
        Assert.Equal(z, PlayerZ);

        Harness.Run("click PausePanel.goCancelBtn");
        Harness.Wait(1);
        Assert.Equal(PanelType.GameUIPanel, Harness.Top);
        // Once resumed, at least 0.9 of the 1 s wait counts as run time.
        Assert.True(Clock.RunTime > stopped + 0.9f);

        Harness.Run("key Escape");
        Harness.Run("click PausePanel.goSureBtn");
        Assert.Equal(PanelType.GameEndingScorePanel, Harness.Top);
        Assert.True(GameController.Instance.isGameEnd);
        // The save is past the tutorial, so no guide appears over the ending score.
        Assert.False(UIGuide.Instance.gameObject.activeSelf);
        Harness.Run("key Escape");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void FrontHitsOfferReviveForDoublingKeysUpTo128TooFewTheGiftAnAdRevivesCountdownEndsWithTheEnergy()
    {
        // Prop 2 starts at 382 keys: 2+4+8+16+32+64+128+128 = 382, exactly the cost of the eight
        // key revives below, leaving 0.
        StartRun(",\"prop\":{\"2\":382}");
        ResurreecPanel panel = Harness.Panel<ResurreecPanel>(PanelType.ResurreecPanel);
        // One energy is collected before the hits; the final save check expects prop 1 at 3001.
        Hit<CoinProp>(ItemColliderType.ColType.Prop, 1);
        // The revive cost doubles from 2 and stops rising at 128, so the eighth revive costs 128
        // again.
        foreach (int cost in new[] { 2, 4, 8, 16, 32, 64, 128, 128 })
        {
            Hit<CommonObs>(ItemColliderType.ColType.Front, 13);
            float z = PlayerZ;
            Harness.Wait(0.2f);
            Assert.Equal(PanelType.ResurreecPanel, Harness.Top);
            Assert.Equal(cost.ToString(), panel.costKeyCountText.text);
            // The player is held still while the revive panel is up.
            Assert.Equal(z, PlayerZ);
            Harness.Run("click ResurreecPanel.resurBtnGO");
            // The key count shown runs down to the new count in 0.5 s; the next death comes after it.
            Harness.Wait(0.6f);
            Assert.Equal(PanelType.GameUIPanel, Harness.Top);
            Assert.True(PlayerZ > z);
        }
        Assert.Equal(0, Harness.Player.GetPropNum(PropType.Key));

        // With no keys left, pressing revive opens the shop confirmation instead of reviving.
        Hit<CommonObs>(ItemColliderType.ColType.Front, 13);
        Harness.Run("click ResurreecPanel.resurBtnGO");
        Assert.Equal(PanelType.ShopSecondSurePanel, Harness.Top);
        Harness.Wait(4);
        // The run does not end while the confirmation is on top, even after 4 s.
        Assert.False(GameController.Instance.isGameEnd);
        Harness.Run("click ShopSecondSurePanel.CancleOnClick");
        Assert.Equal(PanelType.ResurreecPanel, Harness.Top);
        Harness.Run("click ResurreecPanel.advertiseBtn");
        // The ad's completion is delivered as a message to AdvertisementControl, and that message
        // revives the player.
        Harness.Run("send AdvertisementControl FinishAdvertisement");
        Harness.Wait(0.2f);
        Assert.Equal(PanelType.GameUIPanel, Harness.Top);
        // rebornTimes counts every revive: eight paid with keys plus one by the ad makes 9.
        Assert.Equal(9, Data.rebornTimes);

        Hit<CommonObs>(ItemColliderType.ColType.Front, 13);
        // 2.5 s into the revive panel's countdown it is still shown; 0.7 s later it has run out
        // and the run ends.
        Harness.Wait(2.5f);
        Assert.Equal(PanelType.ResurreecPanel, Harness.Top);
        Harness.Wait(0.7f);
        Assert.Equal(PanelType.GameEndingScorePanel, Harness.Top);
        Assert.True(GameController.Instance.isGameEnd);
        // The energy total reaches the saved Player string when the run ends.
        Assert.Contains("\"1\":3001", PlayerPrefs.GetString("Player"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AfterARunTheGuideLeadsToTheBuildingUpgradeThenTheTreasure()
    {
        // The guide section has only the first two steps done, so the after-run steps are still
        // ahead.
        Harness.Start("\"guide\":{\"isFirstEnterGame\":false,\"firstStarGame\":true}" + Harness.Signed);
        Harness.Run("key Escape");
        Harness.Run("click BottomParts.StartGameOnClick");
        Harness.Run("key Escape");
        Harness.Run("click PausePanel.goSureBtn");
        Assert.Equal(PanelType.GameEndingScorePanel, Harness.Top);
        Assert.True(UIGuide.Instance.EnterBuildObj.activeInHierarchy);
        Harness.Run("click UIGuide.EnterBuildPanelOnClick");
        Assert.Equal(PanelType.BuildingDetailPanel, Harness.Top);
        Assert.True(UIGuide.Instance.BuildUpgradeObj.activeInHierarchy);
        Harness.Run("click UIGuide.BuildUpradeOnClick");
        // Each guide step is written to the save as soon as it is done.
        Assert.Contains("\"buildUpgrade\":true", PlayerPrefs.GetString("Player"));

        Harness.Run("click BuildingDetailPanel.CloseOnClick");
        // A second run is needed before the treasure step appears.
        Harness.Run("click BottomParts.StartGameOnClick");
        Harness.Run("key Escape");
        Harness.Run("click PausePanel.goSureBtn");
        Assert.True(UIGuide.Instance.EnterTreasureObj.activeInHierarchy);
        Harness.Run("click UIGuide.EnterTreasureOnClick");
        Assert.Equal(PanelType.TreasurePanel, Harness.Top);
        Assert.Contains("\"enterTreasure\":true", PlayerPrefs.GetString("Player"));
        Harness.Run("click UIGuide.OpenTreasureOnClick");
        Assert.Contains("\"openTreasure\":true", PlayerPrefs.GetString("Player"));
        Harness.Run("click UIGuide.GetTreasureOnClick");
        Assert.Equal(PanelType.TreasureWinningPanel, Harness.Top);
        Assert.Contains("\"nowOpenTreasure\":true", PlayerPrefs.GetString("Player"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void RunClockCountsWhileRunningAndStopsAtGameEnd()
    {
        StartRun();
        float start = Clock.RunTime;
        Harness.Wait(1);
        // Within 5% of 1 s of run time for 1 s of frames.
        Assert.InRange(Clock.RunTime - start, 0.95f, 1.05f);
        // Resume after GameEnd does not restart the clock: an ended run stays still.
        GameController.Instance.GameEnd();
        GameController.Instance.Resume();
        start = Clock.RunTime;
        Harness.Wait(1);
        Assert.Equal(start, Clock.RunTime);
        Assert.False(GameController.Instance.isRunning);
    }

    [Fact]
    public void GameTimeCapsLongFramesAndEasesSlowedTimeBackToOne()
    {
        StartRun();
        float start = Clock.RunTime;
        EngineHost.Step(0.5f);
        // A 0.5 s frame adds only 0.1 s, because long frames are capped at 0.1.
        Assert.Equal(start + 0.1f, Clock.RunTime, 4);
        Clock.TimeScale = 0.5f;
        EngineHost.Step(0.1f);
        Assert.Equal(0.05f, Clock.DeltaTime, 4);
        // At a time scale of 0.5, a 0.1 s frame gives a delta of 0.05, and by the end of that
        // frame the scale has risen to 0.55.
        Assert.Equal(0.55f, Clock.TimeScale, 4);
        Harness.Wait(5);
        // After 5 s the scale is back at exactly 1.
        Assert.Equal(1f, Clock.TimeScale);
    }

    [Fact]
    public void CoinHitIsCollectedAndAMagnetisedCoin12AheadReachesThePlayer()
    {
        StartRun();
        CoinProp coin = Hit<CoinProp>(ItemColliderType.ColType.Prop, 1);
        Assert.Equal(1, Data.EnergyCount);
        Assert.False(coin.gameObject.activeSelf);

        coin = Item<CoinProp>(12, 1);
        // Item does not register the coin for updates, so it is hooked onto updateAction here.
        // Magnet then pulls it in from 12 units within 1.5 s.
        GameController.Instance.updateAction += coin.OnUpdate;
        coin.Magnet();
        Harness.Wait(1.5f);
        Assert.Equal(2, Data.EnergyCount);
        Assert.False(coin.gameObject.activeSelf);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void CoinCountersFollowDoubleMagnetFlyAndNoPropAndCoinsSpinOnlyWithin20()
    {
        StartRun();
        Data.IsDoubleCoin = Data.IsMagnet = Data.IsAircraft = true;
        CoinProp coin = Item<CoinProp>(0, 1);
        // With double coin on, the double model shows and the single one is hidden.
        Assert.True(coin.double1Tran.gameObject.activeSelf && !coin.singleTran.gameObject.activeSelf);
        coin.GetItem();
        Data.IsDoubleCoin = Data.IsMagnet = false;
        Data.IsGetedProp = true;
        Item<CoinProp>(0, 1).GetItem();
        // The first pickup is doubled, magnetised, flying and made before any prop, so it adds 2
        // to every counter. The second is single, still flying but after a prop, so it adds 1 to
        // energy, coins and fly only: 3, 3, 2, 3, 2.
        Assert.Equal(new[] { 3, 3, 2, 3, 2 }, new[] { Data.EnergyCount, Data.TaskCollectCoin,
            Data.TaskCollectCoinByMagnet, Data.TaskColletCoinByFly, Data.TaskSingleNoGetPropCollectEnergy });
        // PreTimeColletCoin holds the run time of the last pickup.
        Assert.Equal(Clock.RunTime, Data.PreTimeColletCoin);

        CoinProp far = Item<CoinProp>(21, 1);
        CoinProp near = Item<CoinProp>(19, 1);
        far.OnUpdate(0.1f);
        near.OnUpdate(0.1f);
        Assert.Equal(0, far.singleTran.localEulerAngles.y, 3);
        // At 21 units a coin does not turn. At 19 it spins 18 degrees in 0.1 s, which is 180
        // degrees per second.
        Assert.Equal(18, near.singleTran.localEulerAngles.y, 3);
    }

    [Fact]
    public void CheckPointDropsItsRewardAheadEachPassCountsAndSpeedsUpAndTheThirdOffersAGiftOnMain()
    {
        StartRun(",\"gift\":{\"newPlayerGift\":true}");
        CheckPointProp point = Item<CheckPointProp>(10, 2);
        Transform reward = GameObject.Find(DropItemManager.TreasureRewardName).transform;
        // The check point's reward is dropped 2 units nearer the player than the point itself.
        Assert.Equal(point.transform.position.z - 2, reward.position.z, 3);
        for (int i = 0; i < 3; i++)
        {
            point.GetItem();
        }
        Assert.Equal(3, Data.TaskGoThroughCheckPoint);
        Assert.Equal(3, Data.checkPointCount);
        // Three passes lift the player's move speed to 13.
        Assert.Equal(13, PlayerController.Instance.playerMoveController.MoveSpeed);
        point.Recycle();
        // Recycling the point hides its dropped reward too.
        Assert.False(reward.gameObject.activeSelf);

        Harness.Run("key Escape");
        Harness.Run("click PausePanel.goSureBtn");
        Harness.Run("key Escape");
        // With three check points passed and newPlayerGift in the save, leaving the ending score
        // shows the limited-time gift before the main interface.
        Assert.Equal(PanelType.LimitTimeGiftPanel, Harness.Top);
        Harness.Run("key Escape");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void GuideCameraAndBackgroundPropsActWhenTouched()
    {
        StartRun();
        // With inputType Null, the prop only sets the guide step and keeps the game running. With
        // Up, it shows the up hint and pauses with a time scale of 0.
        GuideProp guide = Item<GuideProp>(0, 3, g => g.inputType = PlayerInputType.Null);
        guide.GetItem();
        Assert.Equal(GuideStep.GameStartOperation, UIGuide.Instance.curGuideStep);
        Assert.False(Data.IsPause);
        guide.inputType = PlayerInputType.Up;
        guide.GetItem();
        Assert.True(UIGuide.Instance.GameUpOperationObj.activeInHierarchy);
        Assert.True(Data.IsPause);
        Assert.Equal(0, Clock.TimeScale);

        CameraProp camera = Item<CameraProp>(0, 4);
        camera.GetItem();
        // By default the camera prop switches to SingleRun; with isSingleRun off it switches back
        // to Run.
        Assert.Equal(PlayerCamera.CameraType.SingleRun, PlayerCamera.Instance.curCameraType);
        camera.isSingleRun = false;
        camera.GetItem();
        Assert.Equal(PlayerCamera.CameraType.Run, PlayerCamera.Instance.curCameraType);

        BgPsProp bg = Item<BgPsProp>(0, 5);
        bg.GetItem();
        // By default the prop plays the background particles; with isShowPS off it hides their
        // object.
        Assert.True(BgCamera.Instance.bgPS.isPlaying);
        bg.isShowPS = false;
        bg.GetItem();
        Assert.False(BgCamera.Instance.bgPS.gameObject.activeSelf);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void GroupUpdatesItsItemsMovesBackAndFansCoinAngles()
    {
        StartRun();
        GroupBase group = Item<GroupBase>(10, 21, g => g.moveSpeed = 5);
        CoinProp first = Item<CoinProp>(10, 1);
        CoinProp second = Item<CoinProp>(10, 1);
        group.itemList.AddRange(new ItemBase[] { first, second, Item<CommonObs>(10, 13) });
        first.SetEulerAngles(group.GetCoinEulerAngles());
        second.SetEulerAngles(group.GetCoinEulerAngles());
        float z = group.transform.position.z;
        group.OnUpdate(0.1f);
        // A moveSpeed of 5 over 0.1 s moves the group back 0.5.
        Assert.Equal(z - 0.5f, group.transform.position.z, 3);
        Assert.Equal(18, first.singleTran.localEulerAngles.y, 3);
        // The group's update also spins its coins 18 degrees in 0.1 s, as the spin test shows, so
        // 18 and 33 put the fanned angles 15 degrees apart.
        Assert.Equal(33, second.singleTran.localEulerAngles.y, 3);
    }

    [Fact]
    public void FallingBallDropsOnlyNearThePlayerLandsIn1_4sThenRolls()
    {
        StartRun();
        BigBallObs ball = Item<BigBallObs>(45, 11, b => { b.isFallDown = true; b.moveSpeed = 10; });
        // At 45 ahead with isFallDown set, the ball starts high, at y 39.2, and its model stays
        // hidden while it is far away.
        Assert.Equal(39.2f, ball.transform.position.y, 3);
        ball.OnUpdate(0.1f);
        Assert.False(ball.modelTran.gameObject.activeSelf);
        ball.transform.position -= new Vector3(0, 0, 10);
        // Moved 10 closer, it shows its model and starts to fall.
        ball.OnUpdate(0.1f);
        Assert.True(ball.modelTran.gameObject.activeSelf);
        // The update at 35 ahead plus 13 more makes 14 updates of 0.1 s, and the ball is still
        // above ground with no shadow. The 15th update lands it.
        for (int i = 0; i < 13; i++)
        {
            ball.OnUpdate(0.1f);
        }
        Assert.True(ball.transform.position.y > 0);
        Assert.False(ball.shadowGO.activeSelf);
        ball.OnUpdate(0.1f);
        Assert.Equal(0, ball.transform.position.y);
        Assert.True(ball.shadowGO.activeSelf);
        float z = ball.transform.position.z;
        ball.OnUpdate(0.1f);
        // Once landed, it rolls toward the player at moveSpeed 10: 1 unit per 0.1 s.
        Assert.Equal(z - 1, ball.transform.position.z, 3);
    }

    [Fact]
    public void ItemCollidersTurnOnWithin20UnitsAtEveryFifthFrameAndLanesAndAnimatorFollow()
    {
        StartRun();
        BoxCollider collider = new GameObject("FrontBoxClider").AddComponent<BoxCollider>();
        // Named like the boxes Hit builds, with a width of 5 spanning three lanes.
        collider.size = new Vector3(5, 1, 1);
        CommonObs obs = Item<CommonObs>(25, 13, o =>
        {
            o.isCheckMultiLane = true;
            collider.transform.SetParent(o.transform);
        });
        Assert.False(collider.enabled);
        // At 25 units the first frame's check leaves the box off. Moved to 10 units, it stays off
        // for four frames and turns on at the fifth, so the check runs every fifth frame.
        Frames(1);
        obs.transform.position = PlayerController.Instance.selfTran.position + new Vector3(0, 0, 10);
        Frames(4);
        Assert.False(collider.enabled);
        Frames(1);
        Assert.True(collider.enabled);
        // isCheckMultiLane with a 5-wide box fills the lane list with the center lane, then both
        // sides.
        Assert.Equal(new[] { LaneType.Center, LaneType.Left, LaneType.Right }, obs.laneList);

        ItemAnimatorManager anim = new GameObject("Anim").AddComponent<ItemAnimatorManager>();
        anim.gameObject.SetActive(false);
        // The culling mode is read after the object is deactivated, so it must already be set by
        // then.
        Assert.Equal(AnimatorCullingMode.CullCompletely, anim.GetComponent<Animator>().cullingMode);
    }

    [Fact]
    public void TrackCurvesToTheSceneOffsetPausingWithTheGameAndCountsSharedMaterials()
    {
        StartRun();
        GameMaterialsController curve = GameMaterialsController.Instance;
        Material mat = Resources.Load<Material>("Track");
        Action<CommonObs> paint = o => o.gameObject.AddComponent<MeshRenderer>().sharedMaterial = mat;
        // Both items share one material, and usingMaterialList holds it only once.
        CommonObs a = Item<CommonObs>(30, 13, paint);
        CommonObs b = Item<CommonObs>(30, 13, paint);
        Harness.Wait(0.2f);
        Assert.Equal(new[] { mat }, curve.usingMaterialList);

        Vector4 offset = new Vector4(4, -2, 0, 0);
        // One configuration for scene type 1: offset (4, -2), reached over a changeTime of 1 s.
        curve.curveConfigure = new[] { new CurveConfigure { changeTime = 1, sceneType = (SceneType)1, curveOffset = offset } };
        curve.ChangeCurve((SceneType)1);
        Harness.Wait(0.5f);
        // After 0.5 s of a 1 s change, x is partway toward 4; pausing freezes it there.
        GameController.Instance.Pause();
        Vector4 half = curve.curveOffset;
        Assert.InRange(half.x, 1f, 3.5f);
        Harness.Wait(1);
        Assert.Equal(half, curve.curveOffset);
        GameController.Instance.Resume();
        Harness.Wait(1);
        // Once resumed, the remaining time brings the offset exactly to the target.
        Assert.Equal(offset, curve.curveOffset);

        // The material stays listed while any active item uses it, and drops out once the last one
        // is disabled.
        a.gameObject.SetActive(false);
        Harness.Wait(0.2f);
        Assert.Equal(new[] { mat }, curve.usingMaterialList);
        b.gameObject.SetActive(false);
        Harness.Wait(0.2f);
        Assert.Empty(curve.usingMaterialList);

        // Switching to straight and back to the curve within 0.5 s still ends at the target with
        // the curve on. Straightening again ends at zero with the curve off.
        curve.ChangeToStright();
        Harness.Wait(0.5f);
        curve.ChangeCurve((SceneType)1);
        Harness.Wait(3f);
        Assert.True(curve.turnOnCurve);
        Assert.Equal(offset, curve.curveOffset);
        curve.ChangeToStright();
        Harness.Wait(3.2f);
        Assert.False(curve.turnOnCurve);
        Assert.Equal(Vector4.zero, curve.curveOffset);
    }
}
