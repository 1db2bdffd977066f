/*
 * xUnit tests that write settings.xml beside the STPlayer assembly and an SRT file in the temp
 * folder, then drive STDataControl through load, save, loadSubtitle, getSubtitle and
 * clearSubtitle. Every call runs through closingMessageBox. All tests share the one settings file,
 * so each writes it before use.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

namespace STPlayer.Tests {
	/// <summary>
	/// STDataControl の各処理のテスト
	/// </summary>
	public class STDataControlTests {
		private static readonly string settingsPath = Path.Combine(Path.GetDirectoryName(typeof(STDataControl).Assembly.Location), "settings.xml");

		/// <summary>
		/// The entries appear in the order 2, 1, 3, and entry 1 spans two lines. This checks that
		/// lookup goes by the number in the file rather than its position, and that the CRLF inside
		/// the text comes back as \n.
		/// </summary>
		private const string srt = "2\r\n00:00:03,250 --> 00:00:04,000\r\nSecond\r\n\r\n1\r\n00:00:01,500 --> 00:00:02,750\r\nFirst line\r\nsecond line\r\n\r\n3\r\n00:00:05,000 --> 00:00:06,000\r\nThird\r\n";

		/// <summary>
		/// 設定と字幕ファイルを書き、設定を読み込んだ制御を返す
		/// </summary>
		private static STDataControl loadedControl(string srtText) {
			string srtPath = Path.GetTempFileName();
			File.WriteAllText(srtPath, srtText);
			using (FileStream fs = new FileStream(settingsPath, FileMode.Create)) {
				new XmlSerializer(typeof(STData)).Serialize(fs, new STData { srtPath = srtPath, fontName = "Arial", fontSize = 12 });
			}
			STDataControl control = new STDataControl();
			Assert.True(closingMessageBox(control.load));
			return control;
		}

		/// <summary>
		/// 開いたフォーム (MessageBox) をタイマーで閉じながら呼ぶ (失敗しても止まらない)
		/// </summary>
		private static bool closingMessageBox(Func<bool> call) {
			using (Timer timer = new Timer { Interval = 200 }) {
				timer.Tick += (sender, e) => {
					// The list is copied first because closing a form changes
					// Application.OpenForms.
					foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) {
						form.Close();
					}
				};
				timer.Start();
				return call();
			}
		}

		[Fact]
		public void SettingsAreLoadedAndSavedBesideTheAssembly() {
			STData data = null;
			using (STDataControl control = loadedControl(srt)) {
				control.getSTData(ref data);
				Assert.Equal("Arial", data.fontName);
				// Changed on the returned data before save, then read back through a new control.
				data.fontSize = 20.5f;
				Assert.True(closingMessageBox(control.save));
			}
			using (STDataControl control = new STDataControl()) {
				Assert.True(closingMessageBox(control.load));
				control.getSTData(ref data);
				Assert.Equal(20.5f, data.fontSize);
			}
		}

		[Fact]
		public void SubtitlesAreLoadedByIndex() {
			using (STDataControl control = loadedControl(srt)) {
				Assert.True(closingMessageBox(control.loadSubtitle));
				Assert.Equal(3, control.getSubtitleSize());

				Subtitle_t subtitle = null;
				control.getSubtitle(1, ref subtitle);
				Assert.Equal("First line\nsecond line", subtitle.subtitle);
				Assert.Equal(TimeSpan.FromMilliseconds(1500), ((DateTime)subtitle.starttime).TimeOfDay);
				Assert.Equal(TimeSpan.FromMilliseconds(2750), ((DateTime)subtitle.endtime).TimeOfDay);
				control.getSubtitle(2, ref subtitle);
				Assert.Equal("Second", subtitle.subtitle);

				// 読み込み後は字幕ファイルを閉じている
				STData data = null;
				control.getSTData(ref data);
				File.WriteAllText(data.srtPath, srt);
			}
		}

		[Fact]
		public void ClearSubtitleEmptiesTheMapAndAllowsReloading() {
			using (STDataControl control = loadedControl(srt)) {
				Assert.True(closingMessageBox(control.loadSubtitle));
				Subtitle_t subtitle = null;
				// Only three entries exist, so index 4 yields null.
				control.getSubtitle(4, ref subtitle);
				Assert.Null(subtitle);
				control.clearSubtitle();
				Assert.Equal(0, control.getSubtitleSize());

				// Reloading after clearSubtitle gives 3 entries again, not 6.
				Assert.True(closingMessageBox(control.loadSubtitle));
				Assert.Equal(3, control.getSubtitleSize());
				control.getSubtitle(3, ref subtitle);
				Assert.Equal("Third", subtitle.subtitle);
			}
		}

		[Fact]
		public void ErrorsReturnFalse() {
			// The entry number x is not a number, so loadSubtitle returns false.
			using (STDataControl control = loadedControl("x\r\n00:00:01,000 --> 00:00:02,000\r\nText\r\n")) {
				Assert.False(closingMessageBox(control.loadSubtitle));
				STData data = null;
				control.getSTData(ref data);
				File.WriteAllText(data.srtPath, srt);
			}
			// The unclosed element makes deserialization fail.
			File.WriteAllText(settingsPath, "<STData>");
			using (STDataControl control = new STDataControl()) {
				Assert.False(closingMessageBox(control.load));
			}
			new FileStream(settingsPath, FileMode.Truncate).Close();
			// With no settings file at all, load also returns false.
			File.Delete(settingsPath);
			using (STDataControl control = new STDataControl()) {
				Assert.False(closingMessageBox(control.load));
			}
		}
	}
}
