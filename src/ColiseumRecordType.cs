/// <summary>
/// Two record kinds numbered from 1, so no member is zero.
/// </summary>
enum ColiseumRecordType
{
    PERSON = 1,
    ALL = 2,
}
