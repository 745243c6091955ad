/*
 * An enum of two appear styles, NONE being the default value 0.
 */
namespace Assets.Src.SG.System.Visual
{
    public enum AppearType { NONE, SHIFT_IN_FROM_BOTTOM }
}
