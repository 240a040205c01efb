using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>The preview tools, each opened as the README's tool command opens it.</summary>
	public class ToolTests
	{
		/// <summary>Runs a tool scene with those inspector values and the command lines; returns all they printed.</summary>
		static string PlayTool(string[] tool, params string[] lines)
		{
			using (Session session = Session.OpenTool(tool[0], tool[1..]))
				return session.Play(lines);
		}

		/// <summary>The clips the character played, in order, each once, from screens taken every 0.1 s.</summary>
		static List<string> ClipsPlayed(string output)
		{
			List<string> clips = new List<string>();
			foreach (Match m in Regex.Matches(output, @"Lexi\(Clone\): clip (\S+)"))
			{
				string clip = m.Groups[1].Value;
				if (clip != "Idle" && (clips.Count == 0 || clips[clips.Count - 1] != clip))
					clips.Add(clip);
			}
			return clips;
		}

		static string[] Polling(int times)
		{
			List<string> lines = new List<string> { "gui Play" };
			for (int i = 0; i < times; i++)
				lines.AddRange(new[] { "wait 0.1", "screen" });
			return lines.ToArray();
		}

		[Fact]
		public void SimulateComboPlaysTheComboMovesInOrderAndShowsTheErrorForAnUnknownIndex()
		{
			// Combo 210106001: actions 3101001, 3101002, 3101003 = moves Attack01; Attack02; Attack03, Kick01.
			string output = PlayTool(new[] { "Simulate_Combo", "Lexi", "210106001" }, Polling(45));
			Assert.Equal(new[] { "Attack01", "Attack02", "Attack03", "Kick01" }, ClipsPlayed(output));
			Assert.Contains("m_ComboInfo.ErrorMsg: \n", output.Replace("\r", ""));

			output = PlayTool(new[] { "Simulate_Combo", "Lexi", "999" }, "wait 0.1", "gui Play", "wait 1", "screen");
			Assert.Contains("m_ComboInfo.ErrorMsg: 콤보 테이블에 인덱스 정보가 없습니다.", output);
			Assert.Empty(ClipsPlayed(output));
		}

		[Fact]
		public void SimulateEffectPlaysTheMoveWithItsEffectsAndShowsTheErrorForAnUnknownIndex()
		{
			// Move 4101001: clip Attack01, use effect 1 (Eff_Hit_01) and, through target status 1, hit effect 3
			// (Eff_Damage_01), both at frame 9.
			string output = PlayTool(new[] { "Simulate_Effect", "Lexi", "4101001" }, "wait 0.1", "gui Play", "screen", "wait 0.3", "screen");
			Assert.Contains("m_Error: \n", output.Replace("\r", ""));
			Assert.Equal(new[] { "Attack01" }, ClipsPlayed(output));
			Assert.Contains("effect Eff_Hit_01", output);
			Assert.Contains("effect Eff_Damage_01", output);

			output = PlayTool(new[] { "Simulate_Effect", "Lexi", "999" }, "wait 0.1", "gui Play", "wait 1", "screen");
			Assert.Contains("m_Error: 잘못된 테이블 인덱스 입니다.", output);
			Assert.Empty(ClipsPlayed(output));
			Assert.DoesNotContain("effect ", output);
		}
	}
}
