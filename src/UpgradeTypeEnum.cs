/// <summary>
/// The reward stats that a Gold-type upgrade button shows beside its own stat. Each picks the power
/// entry named after the upgrade plus "_" and the value, e.g. "_Gold".
/// </summary>
public enum UpgradeTypeEnum
{
    Gold,
    Diamond
}
