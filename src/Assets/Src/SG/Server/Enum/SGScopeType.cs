/*
 * Server scope types, numbered from 1: official and test.
 */
namespace Assets.Src.SG.Server.Enum
{
    public enum SGScopeType { OFFICIAL = 1, TEST = 2 }
}
