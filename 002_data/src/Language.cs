/// <summary>
/// Languages the poems and interface texts can be shown in.
/// </summary>
[System.Serializable]
public enum Language { 
	Dutch,
	German,
	English };
