// Scene "LanguageSelect": the flags (SelectLanguage stores the choice and loads the game) and the title
// with its loading bar (LanguageSelector).
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class LanguageSelectScene
    {
        /// <summary>
        /// The SelectLanguage and LanguageSelector objects are made first so the flag buttons'
        /// listeners can capture them.
        /// </summary>
        public static void Build()
        {
            RectTransform canvas = Canvas();
            Ui("Achtergrond", canvas).Image(Dark, false);

            var selectLanguage = Go("SelectLanguage").Add<SelectLanguage>();
            var selector = Go("LanguageSelector").Add<LanguageSelector>();

            RectTransform title = Ui("Titel", canvas).Centered(0, 300, 900, 300);
            // The title Image carries the title sprite in a Clear colour, and its text child gives
            // the name as a Text.
            title.Image(Clear, false, Sprite("titel"));
            Label("Text", title, "Puzzling Poetry", 90);

            Label("Uitleg", Ui("Kies", canvas).Centered(0, 600, 1000, 120), "Kies je taal  ·  Wähle deine Sprache  ·  Choose your language", 40);

            // Each flag: its own Image (index 0 of its Images) and a background Image child (index 1).
            Button Flag(string name, string caption, float x, string language, System.Action select)
            {
                // Each flag is 300 by 200 and centred at x -340, 0 or 340, so the three stand in a
                // row with 40 units between them.
                RectTransform rt = Ui(name, canvas).Centered(x, 0, 300, 200);
                rt.Image(Color.white, true, Sprite("vlag_" + language));
                Ui("Achtergrond", rt).Image(Color.white, false, Sprite("vlag_achtergrond"));
                Label("Text", rt, caption, 44, TextAnchor.LowerCenter, Color.black);
                // The button reuses the flag Image already on rt. Its two listeners run in order:
                // first SetLanguage with the lower-case language name, then the selector's
                // per-language method.
                return rt.AsButton(Color.white, () => selectLanguage.SetLanguage(language), () => select());
            }

            // The string passed as language also picks the flag sprite, so "dutch" gives
            // "vlag_dutch".
            Button dutch = Flag("Nederlands", "Nederlands", -340, "dutch", () => selector.SelectDutchSaveAndContinue());
            Button german = Flag("Deutsch", "Deutsch", 0, "german", () => selector.SelectGermanSaveAndContinue());
            Button english = Flag("English", "English", 340, "english", () => selector.SelectEnglishSaveAndContinue());

            // The loading text starts empty and has the spinning circle as a child, anchored at
            // its bottom centre and placed 140 lower.
            Text loading = Ui("Laden", canvas).Centered(0, -300, 900, 100).Text("", 50);
            RectTransform circle = Ui("Laadcirkel", loading.rectTransform).Box(0.5f, 0, 0, -140, 100, 100);
            circle.Image(Color.white, false, Sprite("laadcirkel"));
            circle.Add<LoadingCircle>();
            // Hiding the text also hides its circle child, so neither shows until the loading
            // container is switched on.
            loading.gameObject.SetActive(false);

            RectTransform bar = Ui("Voortgang", canvas).Centered(0, -450, 800, 40);
            bar.Image(new Color(1, 1, 1, 0.2f), false);
            // The fill child starts out filling the whole bar; ProgressBarController is handed
            // this child as bar.
            RectTransform fill = Ui("Balk", bar);
            fill.Image(Color.white, false);
            var progress = bar.Add<ProgressBarController>();
            progress.bar = fill;

            // Buttons are listed as Dutch, German, English, the same order as the flags from left
            // to right.
            selectLanguage.buttons = new[] { dutch.gameObject, german.gameObject, english.gameObject };
            selectLanguage.loadingContainer = loading.gameObject;

            selector.canvas = canvas.gameObject;
            selector.titleImage = title.gameObject;
            selector.dutch = dutch;
            selector.german = german;
            selector.english = english;
            selector.progressBar = progress;
        }
    }
}
