/*
 * AI agent variables, numbered 0 to 8 in order; inserting one renumbers every later member.
 */
namespace NodeEditorFramework.Standard
{
    public enum EAIAgentVariable
    {
        AddToOwnFeature,
        CityInOwnField,
        CloseOwnFeature,
        CloseShared,
        EndOneSide,
        Farness,
        FeatureDistance,
        JoinAndSplitFeature,
        OpenTileToGrabControl
    }
}
