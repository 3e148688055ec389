/*
 * Declares shared localization types: interfaces that supply a parameter's value by name and load
 * typed assets from bundles, bit-flag enums for auto-translation and language-data state, and
 * plain enums for spreadsheet update modes, plural categories and input-specific translation tags.
 */
using UnityEngine;
using System;

namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }

	public interface ILocalizationParamsManager
	{
		string GetParameterValue( string Param );
	}

	public interface IResourceManager_Bundles
	{
		T LoadFromBundle<T>( string path ) where T : UnityEngine.Object;
	}

    [Flags]
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 0x01,  // Translated on normal AutoTranslation Passes
        AutoTranslated_Touch = 0x02,  // Translated again, after the main pass for all the terms have been done

        /// <summary>
        /// All eight bits are set, so a mask test against this value matches either
        /// auto-translation flag above.
        /// </summary>
        AutoTranslated_All = 0xFF
    }

    [Flags]
    public enum eLanguageDataFlags
    {
        DISABLED = 0x01,
        KEEP_LOADED = 0x02,
        NOT_LOADED = 0x04,
    }

    [Flags]
    public enum ePluralType
    {
        Zero = 0x00,
        One  = 0x01,
        Two  = 0x02,
        Few  = 0x03,
        Many = 0x04,
        Plural  = 0x05
    }

    public enum eTransTag_Input
    {
        Any = 0,
        PC = 1,
        Touch = 2,
        VR = 3,
        XBox = 4,
        PS4 = 5,
        Controller = 6
    }
}
