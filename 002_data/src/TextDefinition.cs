/// <summary>
/// Keys for interface texts: general strings first, then entries for the intro, pause and poem
/// reading menus, and two category names.
/// </summary>
[System.Serializable]
public enum TextDefinition {
	Empty,
	LanguageHelpText,
	LoadingPleaseWait,
	Version, 
	VersionAndCopyrightText,

	IntroMenuPlay,
	IntroMenuRecite,
	IntroMenuBack,

	PauseMenuContinue,
	PauseMenuRestart,
	PauseMenuBack,

	PoemReadingMenuContinue,
	PoemReadingMenuPlayAudio,
	PoemReadingMenuStopAudio,
	PoemReadingMenuBack,

	CategoryWoordSoort,
	CategoryWoordLengte
};
