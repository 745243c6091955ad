/// <summary>
/// Prompt kinds; EMPTY is zero, making it the default value.
/// </summary>
enum ConfirmBoxNotPromptType
{
    EMPTY = 0,
    UPGRADE_LEADER_SHIP = 1,
}
