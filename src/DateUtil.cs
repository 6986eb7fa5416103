/*
 * Turns a "dd/MM/yyyy" string into a three-letter weekday abbreviation. The table is indexed by
 * DayOfWeek, where Sunday is 0. Any other format makes ParseExact throw.
 */
using System;
using System.Globalization;

public class DateUtil {

	private static string[] diasSemana = { "Dom", "Seg", "Ter", "Qua", "Qui", "Sex", "Sáb" };

	#region DATE OF WEEK
	// dia no formato "dd/MM/yyyy"
	public static string GetDateOfWeek(string dia) {
		DateTime data = DateTime.ParseExact(dia, "dd/MM/yyyy", CultureInfo.InvariantCulture);
		return diasSemana[(int)data.DayOfWeek];
	}
	#endregion
}
