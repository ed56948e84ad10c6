/// <summary>
/// String ids of the language file for the words the screens share, passed to Language.GetString.
/// </summary>
public static class LANGUAGE_TYPE
{
	public const int NO			= 11;
	public const int YES		= 12;
	public const int BACK		= 14;
	public const int SELECT		= 45;
	public const int HELP		= 59;
	public const int NOT_ENOUSH	= 401;
	public const int BUY		= 402;
	public const int EQUIP		= 403;
	/// <summary>
	/// A format string: {0} the price, {1} the skill's name.
	/// </summary>
	public const int BUY_SKILL	= 404;
}
