/// <summary>
/// The intro captions as read from introLabels.json; IntroScreenController keeps one in its json
/// field, but its loadIntroTexts is empty and the captions are set on the labels directly, so no
/// fields are read and none are declared.
/// </summary>
[System.Serializable]
public class IntroTexts {
}
