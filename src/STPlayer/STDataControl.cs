/*
 * Keeps the player's settings object and a map of subtitle cues keyed by cue index. load reads
 * settings.xml from the executing assembly's directory into m_stdata, and save writes it back
 * there. loadSubtitle then reads the file named by m_stdata.srtPath, so settings must be loaded
 * first. Failures show a message box and return false instead of throwing. clearSubtitle, release
 * and Dispose empty the map and reset the cue count.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using cliext;
using cliext.impl;

namespace STPlayer {
    /// <summary>
    /// 字幕データクラス
    /// </summary>
	public class STDataControl : IDisposable {
		/// <summary>
		/// シリアライズするクラス
		/// </summary>
		private STData m_stdata;

		/// <summary>
		/// 現在の字幕インデックス
		/// </summary>
		private Int32 m_stIndex;

		/// <summary>
		/// 字幕
		/// </summary>
		private readonly SubtitleMap m_subtitle = new SubtitleMap();

		/// <summary>
		/// 破棄
		/// </summary>
		private void release()
		{
			IDisposable stdata = m_stdata as IDisposable;
			if (stdata != null) {
				stdata.Dispose();
			}

			clearSubtitle();
		}

		/// <summary>
		/// 設定データの保存
		/// </summary>
		/// <returns></returns>
		public bool save() {
			// 実行中のアセンブリファイルパスを求める
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

			// 既存の設定ファイルを削除
			File.Delete(Path.Combine(path, "settings.xml"));

			try {
				// ストレージファイルを書き出し
				XmlSerializer serializer = new XmlSerializer(typeof(STData));
				// The old file was deleted just above, so OpenOrCreate starts an empty file and no
				// bytes of a longer earlier file remain after the new content.
				FileStream fs = new FileStream(Path.Combine(path, "settings.xml"), FileMode.OpenOrCreate);
				serializer.Serialize(fs, m_stdata);
				fs.Close();
			} catch (Exception) {
				MessageBox.Show("設定データの保存に失敗しました。");
				return false;
			}

			return true;
		}

		/// <summary>
		/// 設定データの読み込み
		/// </summary>
		/// <returns></returns>
		public bool load() {
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

			FileStream fs = null;

			try {
				XmlSerializer serializer = new XmlSerializer(typeof(STData));
				// FileMode.Open throws when settings.xml is absent, which goes to the catch and
				// returns false.
				fs = new FileStream(Path.Combine(path, "settings.xml"), FileMode.Open);
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				// DTDs are rejected and no resolver is set, so the reader fetches no external
				// resource while deserializing.
				readerSettings.DtdProcessing = DtdProcessing.Prohibit;
				readerSettings.XmlResolver = null;
				// If Deserialize throws, the assignment never happens and m_stdata keeps its
				// previous value.
				m_stdata = serializer.Deserialize(XmlReader.Create(fs, readerSettings)) as STData;
			} catch (Exception) {
				MessageBox.Show("設定データをロードに失敗しました。");
				return false;
			} finally {
				if (fs != null) {
					fs.Close();
				}
			}

			return true;
		}

		/// <summary>
		/// 字幕設定データの取得
		/// </summary>
		/// <param name="stdata"></param>
		public void getSTData(ref STData stdata) {
			// Hands out the same instance, not a copy, so changes the caller makes are what a
			// later save writes.
			stdata = m_stdata;
		}

		/// <summary>
		/// 字幕の読み込み
		/// </summary>
		/// <returns></returns>
		public bool loadSubtitle() {
			// クリア
			clearSubtitle();

			StreamReader sr = null;

			try {
				// ファイル情報
				sr = File.OpenText(m_stdata.srtPath);

				// 数
				m_stIndex = 0;

				// Expects blocks of an index line, a 'start --> end' line, then text lines up to a
				// blank line or end of file; the Length check skips blank lines between blocks. A
				// broken block throws, but cues stored before it stay in the map and in m_stIndex.
				while (true) {
					String strLine = sr.ReadLine();

					if (strLine == null) {
						break;
					}

					if (strLine.Length > 0) {
						bool result = false;

						// インデックス番号を取得
						int index;
						result = int.TryParse(strLine, out index);
						if (!result) {
							// 非数値状態で終了
							throw new Exception("error");
						}

						// 時間を取得
						string[] separator = {"-->"};
						strLine = sr.ReadLine();
						if (strLine == null) {
							// 不正な形式で終了
							throw new Exception("error");
						}
						// For example '00:00:01,500 --> 00:00:04,000' splits into two parts, and
						// the comma becomes a dot so DateTime.Parse reads the milliseconds.
						string[] times = strLine.Split(separator, StringSplitOptions.RemoveEmptyEntries);
						if (times.Length != 2) {
							// 不正な形式で終了
							throw new Exception("error");
						}

						string starttime_string = times[0].Trim().Replace(',', '.');
						string endtime_string = times[1].Trim().Replace(',', '.');

						// 字幕文字列格納
						string infoString = null;
						while (true) {
							strLine = sr.ReadLine();
							// If no text line follows the time line, infoString stays null, the
							// Length check below throws, and the load fails.
							if (strLine == null || strLine.Length == 0) {
								break;
							}

							if (((infoString != null) && (infoString.Length > 0))) {
								infoString += '\n';
							}
							infoString += strLine;
						}

						if (infoString.Length == 0) {
							throw new Exception("error");
						}

						// Keys come from each block's own index line, while m_stIndex counts
						// parsed blocks: a file numbered 1 to 3 gives keys 1, 2, 3 and a size of
						// 3.
						Subtitle_t p = new Subtitle_t();
						DateTime starttime = DateTime.Parse(starttime_string);
						p.starttime = starttime;

						DateTime endtime = DateTime.Parse(endtime_string);
						p.endtime = endtime;

						p.subtitle = infoString;

						// 字幕情報を登録
						m_subtitle[(UInt32)index] = p;

						// 次の字幕へ
						m_stIndex++;
					}
				}
			} catch(Exception) {
				MessageBox.Show("字幕ファイルの読み込みに失敗しました。");
				return false;
			} finally {
				if (sr != null) {
					sr.Close();
				}
			}

			return true;
		}

		/// <summary>
		/// 字幕情報の取得
		/// </summary>
		/// <param name="index"></param>
		/// <param name="subtitle"></param>
		public void getSubtitle(int index, ref Subtitle_t subtitle) {
			// The int is cast to UInt32, so -1 becomes key 4294967295.
			subtitle = m_subtitle[(UInt32)index];
		}

		/// <summary>
		/// 字幕個数の取得
		/// </summary>
		/// <returns></returns>
		public int getSubtitleSize() {
			return m_stIndex;
		}

		/// <summary>
		/// 字幕リストのクリア
		/// </summary>
		public void clearSubtitle() {
			// Walks from the leftmost node to the head sentinel, disposing any time value or cue
			// that implements IDisposable before clear drops the nodes.
			SubtitleTreeIterator end = new SubtitleTreeIterator(m_subtitle._Myhead);
			for (SubtitleTreeIterator it = new SubtitleTreeIterator(m_subtitle._Myhead._Left); !it.equal_to(ref end); it.next()) {
				cliext.impl.TreeNode node = it._Mynode;

				// 時間情報の解放
				IDisposable starttime = node._Value.second?.starttime as IDisposable;
				if (starttime != null) {
					starttime.Dispose();
				}

				IDisposable endtime = node._Value.second?.endtime as IDisposable;
				if (endtime != null) {
					endtime.Dispose();
				}

				// Subtitleの解放
				IDisposable subtitle = node._Value.second as IDisposable;
				if (subtitle != null) {
					subtitle.Dispose();
				}
			}

			m_subtitle.clear();

			m_stIndex = 0;
		}

		/// <summary>
		/// 破棄
		/// </summary>
		/// <param name="disposing">マネージリソースを解放するか</param>
		protected virtual void Dispose(bool disposing) {
			// Dispose(false) does nothing; the finally disposes the map even when release throws.
			if (disposing) {
				try {
					release();
				} finally {
					m_subtitle.Dispose();
				}
			}
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
