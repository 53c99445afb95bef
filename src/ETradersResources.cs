// Resources a region reward gathers (RegionReward sizes _ResourcesGathered by its count); no code names a member.
public enum ETradersResources
{
}
