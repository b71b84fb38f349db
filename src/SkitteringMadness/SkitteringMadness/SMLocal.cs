/*
 * Adds translated names and descriptions for scorpion enemies and trophies to the game's
 * Localization. A Harmony postfix on Localization.SetupLanguage first calls init, which stores the
 * Localization instance and picks one of the static tables by language name. It then calls
 * UpdateDictinary, which walks the English table and registers each key through the game's AddWord
 * method, reached by reflection. The static fields lcl and t are shared state, so init must run
 * before UpdateDictinary or AddWord can work.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;

namespace SkitteringMadness {
  [HarmonyPatch]
  public class SMLocal {
    /// <summary>
    /// Set only by init, and used as the target instance by AddWord; until init runs it is null and
    /// AddWord has nothing to call on.
    /// </summary>
    private static Localization lcl;

    /// <summary>
    /// Points at one of the static tables below rather than a copy, so it always holds the same
    /// keys and text as the table it names.
    /// </summary>
    public static Dictionary<string, string> t;//current language

    /// <summary>
    /// Chooses the table by exact, case-sensitive name. Any other string, including "German" or a
    /// lowercase "russian", takes the default branch and gets the German table.
    /// </summary>
    public static void init(string lang, Localization l) {
      lcl = l;
      switch (lang) {
        case "Russian":
          t = russian;
          break;
        case "English":
          t = english;
          break;
        case "Turkish":
          t = turkish;
          break;
        default:
          t = german;
          break;
      }
    }

    /// <summary>
    /// Looks up Localization's AddWord by name with AccessTools, which also finds non-public
    /// methods. It then invokes it on lcl with the array as its arguments, so the array must match
    /// that method's parameters; here each caller passes a key and its text.
    /// </summary>
    public static void AddWord(object[] element) {
      MethodInfo dynMethod = AccessTools.Method(typeof(Localization), "AddWord");
      dynMethod.Invoke(lcl, element);

    }
    /// <summary>
    /// The English table decides which keys get registered, so a key that appears only in another
    /// table is never added. For each English key, the chosen language's text is used when it has
    /// that key, and the English text otherwise. For example, with Russian, "enemy_scorpionboss_sm"
    /// is registered as "Саркот".
    /// </summary>
    public static void UpdateDictinary() {
      string missing = "Missing Words:";
      // Iterates the English table even when t is the English table, in which case every key takes
      // the first branch.
      foreach (var e in english) {
        if (t.ContainsKey(e.Key)) {
          AddWord(new object[] { e.Key, t[e.Key] });
        } else {
          AddWord(new object[] { e.Key, e.Value });
          missing += e.Key;
        }
      }
    }

    /// <summary>
    /// Fallback text and the master key list for UpdateDictinary. A key added here but not to the
    /// other tables shows in English for every language.
    /// </summary>
    private static readonly Dictionary<string, string> english = new() {
    { "item_trophy_scorpionred_sm", "Scorpion" },
    { "item_trophy_scorpionred_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionbrown_sm", "Scorpion" },
    { "item_trophy_scorpionbrown_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionblue_sm", "Scorpion" },
    { "item_trophy_scorpionblue_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpiongreen_sm", "Scorpion" },
    { "item_trophy_scorpiongreen_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionpink_sm", "Scorpion" },
    { "item_trophy_scorpionpink_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionpurple_sm", "Scorpion" },
    { "item_trophy_scorpionpurple_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionwhite_sm", "Scorpion" },
    { "item_trophy_scorpionwhite_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionyellow_sm", "Scorpion" },
    { "item_trophy_scorpionyellow_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionblack_sm", "Scorpion" },
    { "item_trophy_scorpionblack_desc_sm", "Animated Trophy of a Scorpion" },
    { "item_trophy_scorpionboss_sm", "Scorpion" },
    { "item_trophy_scorpionboss_desc_sm", "Animated Trophy of a Sarkoth" },
    { "enemy_scorpion_sm", "Scorpion" },
    { "enemy_scorpionboss_sm", "Sarkoth" } };

    /// <summary>
    /// Used when SetupLanguage receives "Russian". Its keys must match the English keys exactly to
    /// be picked up.
    /// </summary>
    private static readonly Dictionary<string, string> russian = new() {
    { "item_trophy_scorpionred_sm", "Скорпион" },
    { "item_trophy_scorpionred_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionbrown_sm", "Скорпион" },
    { "item_trophy_scorpionbrown_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionblue_sm", "Скорпион" },
    { "item_trophy_scorpionblue_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpiongreen_sm", "Скорпион" },
    { "item_trophy_scorpiongreen_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionpink_sm", "Скорпион" },
    { "item_trophy_scorpionpink_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionpurple_sm", "Скорпион" },
    { "item_trophy_scorpionpurple_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionwhite_sm", "Скорпион" },
    { "item_trophy_scorpionwhite_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionyellow_sm", "Скорпион" },
    { "item_trophy_scorpionyellow_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionblack_sm", "Скорпион" },
    { "item_trophy_scorpionblack_desc_sm", "Анимированный трофей скорпиона" },
    { "item_trophy_scorpionboss_sm", "Скорпион" },
    { "item_trophy_scorpionboss_desc_sm", "Анимированный трофей Саркота" },
    { "enemy_scorpion_sm", "Скорпион" },
    { "enemy_scorpionboss_sm", "Саркот" } };

    /// <summary>
    /// The default table, used for any language name init does not list.
    /// </summary>
    private static readonly Dictionary<string, string> german = new() {
    { "item_trophy_scorpionred_sm", "Skorpion" },
    { "item_trophy_scorpionred_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionbrown_sm", "Skorpion" },
    { "item_trophy_scorpionbrown_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionblue_sm", "Skorpion" },
    { "item_trophy_scorpionblue_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpiongreen_sm", "Skorpion" },
    { "item_trophy_scorpiongreen_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionpink_sm", "Skorpion" },
    { "item_trophy_scorpionpink_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionpurple_sm", "Skorpion" },
    { "item_trophy_scorpionpurple_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionwhite_sm", "Skorpion" },
    { "item_trophy_scorpionwhite_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionyellow_sm", "Skorpion" },
    { "item_trophy_scorpionyellow_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionblack_sm", "Skorpion" },
    { "item_trophy_scorpionblack_desc_sm", "Animierte Trophäe eines Skorpions" },
    { "item_trophy_scorpionboss_sm", "Skorpion" },
    { "item_trophy_scorpionboss_desc_sm", "Animierte Trophäe eines Sarkoth" },
    { "enemy_scorpion_sm", "Skorpion" },
    { "enemy_scorpionboss_sm", "Sarkoth" } };

    /// <summary>
    /// Used when SetupLanguage receives "Turkish".
    /// </summary>
    private static readonly Dictionary<string, string> turkish = new() {
    { "item_trophy_scorpionred_sm", "Akrep" },
    { "item_trophy_scorpionred_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionbrown_sm", "Akrep" },
    { "item_trophy_scorpionbrown_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionblue_sm", "Akrep" },
    { "item_trophy_scorpionblue_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpiongreen_sm", "Akrep" },
    { "item_trophy_scorpiongreen_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionpink_sm", "Akrep" },
    { "item_trophy_scorpionpink_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionpurple_sm", "Akrep" },
    { "item_trophy_scorpionpurple_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionwhite_sm", "Akrep" },
    { "item_trophy_scorpionwhite_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionyellow_sm", "Akrep" },
    { "item_trophy_scorpionyellow_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionblack_sm", "Akrep" },
    { "item_trophy_scorpionblack_desc_sm", "Bir Akrep Animasyonlu Trophy" },
    { "item_trophy_scorpionboss_sm", "Akrep" },
    { "item_trophy_scorpionboss_desc_sm", "Bir Sarkoth Animasyonlu Trophy" },
    { "enemy_scorpion_sm", "Akrep" },
    { "enemy_scorpionboss_sm", "Sarkoth" } };
    /// <summary>
    /// Targets Localization.SetupLanguage by name, so the patch depends on that method existing
    /// under that name and taking a parameter called language.
    /// </summary>
    [HarmonyPatch(typeof(Localization), "SetupLanguage")]
    public static class SMLocalizationPatch {
      /// <summary>
      /// Runs after every SetupLanguage call with the same instance and language. It stores them
      /// first because UpdateDictinary reads t and AddWord calls through lcl.
      /// </summary>
      public static void Postfix(Localization __instance, string language) {
        init(language, __instance);
        UpdateDictinary();
      }
    }
  }
}
