using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Week_Scheduler {
	/// <summary>
	/// Проигрыватель аудиофайлов (mp3, wav, wma) через строковый интерфейс MCI (winmm).
	/// По окончании воспроизведения с окном MCI посылает ему MM_MCINOTIFY (953).
	/// </summary>
	public class Player {
		[DllImport( "winmm.dll", CharSet = CharSet.Auto )]
		static extern int mciSendString( string command, StringBuilder returnValue, int returnLength, IntPtr winHandle );

		static int playersCount = 0;
		// У каждого проигрывателя свой псевдоним устройства MCI
		readonly string alias;
		string fileName = null;
		int volume = 1000;

		public Player() {
			alias = "player" + ( ++playersCount );
		}

		string Send( string command, IntPtr window ) {
			StringBuilder returnValue = new StringBuilder( 128 );
			int error = mciSendString( command, returnValue, returnValue.Capacity, window );
			if( error != 0 ) {
				throw new Exception( "Ошибка MCI " + error + ": " + command );
			}
			return returnValue.ToString();
		}

		string Send( string command ) {
			return Send( command, IntPtr.Zero );
		}

		// playing, paused, stopped; пусто, если ничего не открыто
		string Mode {
			get {
				return fileName == null ? "" : Send( "status " + alias + " mode" );
			}
		}

		public string FileName {
			get { return fileName; }
		}

		public void Open( string path ) {
			Close();
			Send( "open \"" + path + "\" type mpegvideo alias " + alias );
			fileName = path;
			Send( "set " + alias + " time format milliseconds" );
			VolumeAll = volume;
		}

		// Длина в миллисекундах
		public ulong AudioLength {
			get { return ulong.Parse( Send( "status " + alias + " length" ) ); }
		}

		// Позиция в миллисекундах
		public ulong CurrentPosition {
			get { return ulong.Parse( Send( "status " + alias + " position" ) ); }
		}

		// Воспроизводится или на паузе
		public bool IsPlaying {
			get {
				string mode = Mode;
				return mode == "playing" || mode == "paused";
			}
		}

		public bool IsPaused {
			get { return Mode == "paused"; }
		}

		// С начала или с места паузы; окну window по окончании придет сообщение 953
		public void Play( IntPtr window ) {
			string notify = window != IntPtr.Zero ? " notify" : "";
			if( IsPaused ) {
				Send( "play " + alias + notify, window );
			}
			else {
				Send( "play " + alias + " from 0" + notify, window );
			}
		}

		// Воспроизведение по кругу
		public void PlayLoop() {
			Send( "play " + alias + " from 0 repeat" );
		}

		public void Pause() {
			Send( "pause " + alias );
		}

		public void Stop() {
			Send( "stop " + alias );
			Send( "seek " + alias + " to start" );
		}

		// Переход на позицию ms с сохранением состояния (воспроизведение или пауза)
		public void Seek( ulong ms ) {
			string mode = Mode;
			Send( "seek " + alias + " to " + ms );
			if( mode == "playing" || mode == "paused" ) {
				Send( "play " + alias );
				if( mode == "paused" ) {
					Send( "pause " + alias );
				}
			}
		}

		public void Close() {
			if( fileName != null ) {
				fileName = null;
				Send( "close " + alias );
			}
		}

		// Громкость 0-1000
		public int VolumeAll {
			get { return volume; }
			set {
				volume = value;
				if( fileName != null ) {
					Send( "setaudio " + alias + " volume to " + value );
				}
			}
		}
	}
}
