/// <summary>
/// Языки игры; имена совпадают с колонками таблицы строк.
/// </summary>
public enum LanguageCode
{
	English,
	Russian
}
