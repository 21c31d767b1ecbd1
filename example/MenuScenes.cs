/*
 * Builds the MainMenu, LevelSelect and Store scenes by creating each script's object and filling
 * its fields with panels, labels and buttons. LevelSelect and Store also enter their buttons in
 * OnClick under the call each button makes. Host.Tap uses those entries to check that a button is
 * shown and interactable before it calls the method.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildMainMenu()
    {
        var menu = Add<MainMenu>("MainMenu");
        menu.ExitDialog = Panel("ExitDialog");
        menu.tutorialPanal = Panel("tutorialPanal");
        menu.tutorialPanal2 = Panel("tutorialPanal2");
        menu.tutorialShield = Panel("tutorialShield");
        menu.tutorialPermission = Panel("tutorialPermission");
        Add<PurchaseController>("PurchaseController").PurchaseId =
            new[] { "remove_ads", "unlock_levels", "coins_10", "coins_100", "coins_1000", "coins_10000" };
        Add<RatingDialog>("RatingDialog").RateUsDilog = Panel("RateUsDilog");
        Add<NotificationScript>("NotificationScript").Notifications =
            new[] { "Your balloon is waiting!", "Can you beat your best score?", "New shapes in the store!" };
        Add<ReportAnalytics>("ReportAnalytics");
        Add<PrivacyScript>("PrivacyScript");
    }

    static void BuildLevelSelect()
    {
        var select = Add<LevelSelect>("LevelSelect");
        select.Locked = true;
        for (int i = 1; i <= 10; i++)
        {
            var button = Btn("Level" + i + "Btn");
            Label("Level" + i + "Number", button, "" + i);
            select.LevelButtons.Add(button.GetComponent<Button>());
            // The key is the tap command line itself, such as "LevelSelect.PlayLevel 3" for the
            // third button, which is how Tap looks it up.
            OnClick["LevelSelect.PlayLevel " + i] = button.GetComponent<Button>();
        }
        select.Load_Screen = Panel("LoadingScreen");
        select.FillBar = Add<Slider>("FillBar", select.Load_Screen);
    }

    static void BuildStore()
    {
        var store = Add<StoreManager>("StoreManager");
        store.Coins = Label("Coins");
        // Locks, or select buttons for the select call.
        GameObject[] Items(string kind, string select) => Enumerable.Range(1, 4).Select(i =>
        {
            // Without a select call, Items makes four active lock panels with names such as
            // Shape2Lock.
            if (select == null) return Panel(kind + i + "Lock", null, true);
            var button = Btn(kind + i);
            // Select buttons start not interactable, so a tap such as
            // "StoreManager.btnSelectedShap 2" is refused until something enables that button.
            button.GetComponent<Button>().interactable = false;
            OnClick["StoreManager." + select + " " + i] = button.GetComponent<Button>();
            // Only item 1 has its Light child shown at the start.
            Panel(kind + i + "Light", button, i == 1);
            return button;
        }).ToArray();
        store.Shapes = Items("Shape", null);
        store.ShapeON = Items("Shape", "btnSelectedShap");
        store.Guards = Items("Guard", null);
        store.GuardON = Items("Guard", "btnSelectedGuard");
        store.videoBtn = Btn("videoBtn", null, false);
        store.tutorialPanal = Panel("tutorialPanal");
        store.tutorialPanal2 = Panel("tutorialPanal2");
        store.tutorialPanal3 = Panel("tutorialPanal3");
        store.tutorialShield = Panel("tutorialShield");
    }
}
