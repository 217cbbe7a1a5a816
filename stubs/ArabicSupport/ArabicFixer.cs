// Stand-in for the ArabicSupport library: ArabicFixer.Fix shapes Arabic text for a renderer that
// neither joins letters nor writes right to left. Written from its callers in the game.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		const char Lam = '\u0644';

		/// <summary>Bracket pairs, each opening bracket followed by its closing one.</summary>
		const string Brackets = "()[]{}";

		/// <summary>
		/// Forms for the letters U+0621 to U+064A: how many presentation forms each has (isolated,
		/// final, initial, medial) from U+FE80 on. 4 joins on both sides, 2 on the right only, 1 not
		/// at all, 0 is no letter.
		/// </summary>
		const string FormCounts = "1" + "2222" + "4" + "2" + "4" + "2" + "44444" + "2222" + "44444444" + "000000" + "4444444" + "22" + "4";

		static readonly Dictionary<char, int> firstForm = new Dictionary<char, int>();

		static ArabicFixer()
		{
			int code = 0xFE80;
			for (int i = 0; i < FormCounts.Length; i++)
			{
				if (FormCounts[i] != '0')
				{
					firstForm[(char)(0x0621 + i)] = code;
					code += FormCounts[i] - '0';
				}
			}
		}

		static int Forms(char c) => firstForm.ContainsKey(c) ? FormCounts[c - 0x0621] - '0' : 0;

		static bool IsTashkeel(char c) => c >= '\u064B' && c <= '\u0652';

		static bool IsArabic(char c) => c >= '\u0600' && c <= '\u06FF';

		/// <summary>The lam-alef ligature's isolated form for the alef, or 0 when c is no alef.</summary>
		static int LamAlef(char c) => c switch
		{
			'\u0622' => 0xFEF5,
			'\u0623' => 0xFEF7,
			'\u0625' => 0xFEF9,
			'\u0627' => 0xFEFB,
			_ => 0
		};

		public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
		{
			if (!text.Any(IsArabic))
			{
				return text;
			}
			return string.Join("\n", text.Split('\n').Select(line => Reverse(Shape(line, showTashkeel, useHinduNumbers))));
		}

		static string Shape(string line, bool showTashkeel, bool useHinduNumbers)
		{
			List<char> chars = line.Where(c => showTashkeel || !IsTashkeel(c)).Select(c => useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + c - '0') : c).ToList();
			StringBuilder shaped = new StringBuilder();
			int ligatureAlef = -1;
			for (int i = 0; i < chars.Count; i++)
			{
				char c = chars[i];
				if (i == ligatureAlef)
				{
					continue;
				}
				if (Forms(c) == 0)
				{
					shaped.Append(c);
					continue;
				}
				bool joinsBefore = Forms(Neighbour(chars, i, -1)) == 4;
				int next = NeighbourIndex(chars, i, 1);
				if (c == Lam && next >= 0 && LamAlef(chars[next]) != 0)
				{
					shaped.Append((char)(LamAlef(chars[next]) + (joinsBefore ? 1 : 0)));
					ligatureAlef = next;
					continue;
				}
				bool joinsAfter = Forms(c) == 4 && next >= 0 && Forms(chars[next]) > 1;
				int form = joinsBefore && Forms(c) > 1 ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0);
				shaped.Append((char)(firstForm[c] + form));
			}
			return shaped.ToString();
		}

		static int NeighbourIndex(List<char> chars, int i, int step)
		{
			for (int j = i + step; j >= 0 && j < chars.Count; j += step)
			{
				if (!IsTashkeel(chars[j]))
				{
					return j;
				}
			}
			return -1;
		}

		static char Neighbour(List<char> chars, int i, int step)
		{
			int j = NeighbourIndex(chars, i, step);
			return j < 0 ? ' ' : chars[j];
		}

		/// <summary>
		/// Reverses the line for a left-to-right renderer; runs of Latin letters and digits, with the
		/// spaces and punctuation between them, keep their order, tashkeel marks stay after their
		/// letter, and brackets in the right-to-left text are mirrored.
		/// </summary>
		static string Reverse(string line)
		{
			List<string> pieces = new List<string>();
			for (int i = 0; i < line.Length;)
			{
				if (IsTashkeel(line[i]) && pieces.Count > 0)
				{
					pieces[pieces.Count - 1] += line[i++];
					continue;
				}
				int end = i;
				while (end < line.Length && KeepsOrder(line[end]))
				{
					end++;
					int gap = end;
					while (gap < line.Length && (char.IsWhiteSpace(line[gap]) || char.IsPunctuation(line[gap])))
					{
						gap++;
					}
					end = gap < line.Length && KeepsOrder(line[gap]) ? gap : end;
				}
				if (end == i)
				{
					int bracket = Brackets.IndexOf(line[i]);
					pieces.Add((bracket < 0 ? line[i] : Brackets[bracket ^ 1]).ToString());
					i++;
					continue;
				}
				pieces.Add(line.Substring(i, end - i));
				i = end;
			}
			pieces.Reverse();
			return string.Concat(pieces);
		}

		static bool KeepsOrder(char c) => (char.IsLetterOrDigit(c) && !IsArabic(c) && !(c >= '\uFE70' && c <= '\uFEFF')) || (c >= '\u0660' && c <= '\u0669');
	}
}
