/*
 * Exception carrying a rejected player name, with a message built from a localized format string.
 */
using System;

public class DuplicateNameException : Exception
{
	public string name;
	public DuplicateNameException(string name)
		: base (string.Format(Localization.GetTranslation("MENU_ENTERNAME_DUPLICATE"), name))
	{
		this.name = name;
	}
}
