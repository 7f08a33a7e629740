/*
 * Holds the selected language code globally, starting as "EN".
 */
using UnityEngine;

public class Language
{
    public static string LanguageSelected = "EN";
}
