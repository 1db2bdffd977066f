/*
 * Loads the settings and prints the font, optionally replaces the subtitle path with the first
 * argument, loads and prints every subtitle, then saves the settings.
 */
using System;
using STPlayer;

namespace STPlayerExample {
	/// <summary>
	/// STDataControl を使う例: 設定を読み、字幕を表示し、設定を保存する
	/// </summary>
	internal static class Program {
		private static void Main(string[] args) {
			using (STDataControl control = new STDataControl()) {
				// 失敗時は STDataControl が MessageBox を表示済み
				if (!control.load()) {
					return;
				}
				STData data = null;
				control.getSTData(ref data);
				Console.WriteLine("font: {0} {1} style {2} {3}", data.fontName, data.fontSize, data.fontStyle, data.fontColor);

				if (args.Length > 0) {
					data.srtPath = args[0];
				}
				if (!control.loadSubtitle()) {
					return;
				}
				Subtitle_t subtitle = null;
				// Subtitle indexes start at 1 and include getSubtitleSize itself.
				for (int index = 1; index <= control.getSubtitleSize(); index++) {
					control.getSubtitle(index, ref subtitle);
					Console.WriteLine("{0} {1:HH:mm:ss.fff} --> {2:HH:mm:ss.fff}\n{3}", index, subtitle.starttime, subtitle.endtime, subtitle.subtitle);
				}

				control.save();
			}
		}
	}
}
