/*
 * Builds random ActionHistory and ToolHistory records: each generate method fills null arguments
 * through the private Random helpers, and both call RandomTimeStamp, so both date strings are
 * always needed.
 */
using System;
using System.Globalization;

namespace AssemblyCSharp
{
	/// <summary>
	/// Makes sample records for the analytics test console; each argument given as null is chosen
	/// at random, and the time stamp falls at random between the two dates ("dd/MM/yyyy", both
	/// days included).
	/// </summary>
	public class MultipleDatas
	{
		private readonly string[] toolTypes = new string[]
		{
			"FreeHand",
			"Writer",
			"ObjectMenu",
			"Joystick",
			"LaserPointer",
			"Save",
			"Load",
			"ResolutionChange"
		};

		public ActionHistory generateActionHistory(string step, string track, string initDate, string endDate, AuthKey authKey, string application)
		{
			// A random key is made when none is given; only its key string reaches the record.
			AuthKey key = authKey ?? RandomAuthKey();
			ActionHistory action = new ActionHistory(application ?? RandomApplication(), key.key, step ?? RandomStep(), RandomElapsedTime(), RandomTimeStamp(initDate, endDate), "");
			// A null track becomes "default", not the empty string ActionHistory starts with.
			action.track = track ?? "default";
			return action;
		}

		public ToolHistory generateToolHistory(string step, string type, string initDate, string endDate, AuthKey authKey, string application)
		{
			AuthKey key = authKey ?? RandomAuthKey();
			return new ToolHistory(key.key, application ?? RandomApplication(), step ?? RandomStep(), RandomElapsedTime(), 1, RandomTimeStamp(initDate, endDate), type ?? this.toolTypes[UnityEngine.Random.Range(0, this.toolTypes.Length)]);
		}

		private AuthKey RandomAuthKey()
		{
			string key = "";
			for (int i = 0; i < 16; i++)
			{
				// Random.Range with ints excludes the maximum, so each pick is one of the 16
				// characters.
				key += "0123456789ABCDEF"[UnityEngine.Random.Range(0, 16)];
			}
			return new AuthKey(UnityEngine.Random.Range(1, 1000), key);
		}

		private string RandomApplication()
		{
			return "App" + UnityEngine.Random.Range(1, 10);
		}

		private string RandomStep()
		{
			return "Scene" + UnityEngine.Random.Range(0, 10) + "/Step" + UnityEngine.Random.Range(0, 20);
		}

		private long RandomElapsedTime()
		{
			// Between 1 and 60 minutes, since 61 is excluded.
			return Util.TransformMinInMiliSeconds(UnityEngine.Random.Range(1, 61));
		}

		private string RandomTimeStamp(string initDate, string endDate)
		{
			// Both dates must be non-null "dd/MM/yyyy" strings, or parsing throws.
			DateTime init = DateTime.ParseExact(initDate.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
			DateTime end = DateTime.ParseExact(endDate.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
			// Dates given in either order work.
			if (end < init)
			{
				DateTime swap = init;
				init = end;
				end = swap;
			}
			// The added day includes the end day: the same date given twice leaves 86400 seconds,
			// so any second of that day can be picked.
			end = end.AddDays(1);
			int seconds = UnityEngine.Random.Range(0, (int)(end - init).TotalSeconds);
			return Util.FormatTimeStamp(init.AddSeconds(seconds));
		}
	}
}
