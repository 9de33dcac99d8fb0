/// <summary>
/// Tutorial kinds as an enum of nineteen members valued zero through eighteen; FirstAuto is the
/// default.
/// </summary>
public enum TutorialTypes
{
    FirstAuto,
    FirstFieldMaterial,
    SecretExits,
    FoodSystem,
    BlessingSystem,
    Woodgathering,
    Financing,
    ForestSwamp,
    RodrigoFishing,
    FishingSystem,
    VillageUpgrade,
    SkillSwap,
    HotSand,
    FarmingSystem,
    Adventurers,
    WeavingSystem,
    SmithingSystem,
    ElixirSystem,
    UnavoidableAttack
}
