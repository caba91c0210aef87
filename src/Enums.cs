/// <summary>
/// Shared ids: SendType names the messages passed through Send, and the other enums pick animation,
/// guide, reward, data and task kinds. Several names are used as text, so renaming a member changes
/// stored keys or strings sent out.
/// </summary>
public enum SendType
{
    GoldChange,
    DiamondChange,
    DataInfoChange,
    DataInfoAttributeChange,
    ExpChange,
    CanGradeUp,
    GradeChange,
    OpenLevelCollect,
    CompleteGuide,
    MapChange,
    UpgradeDataChange,
    OpenBoxTimeChange,
    GlobalValueChange,
    CloseNewWorldTipWindow,
    SetFlyHBTarget,
    GetHB,
    HBBeansChange,
    HBCheckRedDot,
    HBWithDraw,
    HBWithDrawRecord,
    WXBindMsg,
    RemoveHBDrop,
    SlideDownOver,
    DropWater,
    RequestShowGuide,
    CheckOffline,
    DoubleBtnShow,
    ScoreChange,
    TaskValueChange
}

public enum HBCDType
{
    FlyHB,
    UpLeft,
    UpRight,
    Dragon,
    DropHB
}

public enum HBRedeemType
{
    Newer,
    NotLimit
}

public enum HBBtnState
{
    UnSelect,
    Select
}

public enum cameraState
{
    idle,
    move,
    moveOver,
    over
}

/// <summary>
/// Recorded by Customer.Play alongside the Animator state it starts.
/// </summary>
public enum AnimationState
{
    Idle,
    Walk,
    Slide,
    Fall,
    Drop,
    Swimming
}

public enum GuideId
{
    Slide,
    SlideUpgradeBtn,
    Lift,
    GradeUpgradeBtn,
    RoleBtn,
    TurntableBtn,
    OrnamentBtn,
    FacilityBtn,
    ShowMap
}

public enum RewardType
{
    Speed,
    Exp
}

/// <summary>
/// AdManager and GameAnalytics send these names to the SDK as strings.
/// </summary>
public enum RewardADType
{
    FreeUpgradeTicket,
    FreeUpgradeLifts,
    FreeUpgradeSlide
}

/// <summary>
/// Seats, Lifts and Price are per-map stats in SceneDatas; Facility items come from FacilityMgr.
/// </summary>
public enum DataType
{
    Seats,
    Lifts,
    Price,
    Facility,
    Ornaments
}

public enum GameScene
{
    Main = 0
}

public enum CollectType
{
    NewWorld
}

public enum TaskType
{
    BestScore
}
