/// <summary>
/// Integer keys for six skill position values, numbered zero to five.
/// </summary>
public enum BEParamValueKey
{
    SKILL_R_POS = 0,
    SKILL_T_POS = 1,
    SKILL_R_FC_POS = 2,
    SKILL_T_FC_POS = 3,
    SKILL_R_BC_POS = 4,
    SKILL_T_BC_POS = 5,
}
