/// <summary>
/// Audio types, each given an explicit numeric code, here 202.
/// </summary>
public enum SGAudioType
{
    EFFECT_UI_CLICK_202 = 202,
}
