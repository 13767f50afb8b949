/// <summary>
/// One entry of gedichtKnoppen.json, read by GedichtenMenuController through its JsonHelper.
/// GedichtKnopController.loadData takes one but reads nothing from it yet, so no fields are
/// declared; JsonUtility ignores keys that have no field.
/// </summary>
[System.Serializable]
public class GedichtKnopData {
}
