/*
 * Finds a game executable for the settings screen by one of three routes: reading an install path
 * from the registry when IsIntelligence is on, walking every ready drive on a background task when
 * it is off, or taking a file the user picks in a dialog. Every route writes its result to
 * GamePath, which also carries status text and, during the walk, each folder being visited. The
 * bound flags IsVisibility, SearchBtnIsEnabled and StopSearchBtnEnabled are switched when a search
 * starts and switched back when it ends. _isStopSearch is the shared stop signal: StopSearchEvent
 * sets it, the drive loop and SearchFile poll it, and the task clears it when it finishes.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FenneNia.Infrastructure;
using FenneNia.Infrastructure.MVVM;

namespace FenneNia.Client.ViewModels
{
	/// <summary>
	/// 游戏设置中的界面绑定
	/// </summary>
	public class GameSettingViewModel : BindableBase
	{
		public GameSettingViewModel()
		{
			// Start idle with registry search selected, so only the search button is enabled and
			// the progress animation is hidden.
			_isStopSearch = false;
			IsIntelligence = true;
			SearchBtnIsEnabled = true;
			StopSearchBtnEnabled = false;
			IsVisibility = Visibility.Collapsed;
			OpenGameCommand = new RelayCommand(OpenGameEvent);
			SearchFileCommand = new RelayCommand(SearchFileEvent);
			StopSearchCommand = new RelayCommand(StopSearchEvent);
		}

		#region 更改通知实现

		private string _gameIco;
		private string _gameEngName;
		private string _gamePath;
		private bool _myIsIntelligence;
		private Visibility _myIsVisibility;
		private bool _mySearchBtnIsEnabled;
		private bool _isStopSearch;
		private bool _stopSearchBtnEnabled;
		/// <summary>
		/// Set per game just before the drive walk; SearchFile looks for folder paths containing
		/// _gameFolderName and then checks for folder + _gameFile.
		/// </summary>
		private string _gameFolderName;
		private string _gameFile;

		/// <summary>
		/// 游戏图标
		/// </summary>
		public string GameIco
		{
			get { return _gameIco; }
			set { SetProperty(ref _gameIco, value); }
		}

		/// <summary>
		/// 游戏英文缩写(游戏面板中的本地目录)
		/// </summary>
		public string GameEngName
		{
			get { return _gameEngName; }
			set { SetProperty(ref _gameEngName, value); }
		}

		/// <summary>
		/// 游戏名字
		/// </summary>
		public string GameName { get; set; }

		/// <summary>
		/// 游戏路径
		/// </summary>
		public string GamePath
		{
			get { return _gamePath; }
			set { SetProperty(ref _gamePath, value); }
		}

		/// <summary>
		/// 是否智能搜索
		/// </summary>
		public bool IsIntelligence
		{
			get { return _myIsIntelligence; }
			set
			{
				if (_myIsIntelligence != value)
				{
					_myIsIntelligence = value;
					OnPropertyChanged(() => IsIntelligence);
				}
			}
		}

		/// <summary>
		/// 是否显示搜索动画
		/// </summary>
		public Visibility IsVisibility
		{
			get { return _myIsVisibility; }
			set
			{
				if (_myIsVisibility != value)
				{
					_myIsVisibility = value;
					OnPropertyChanged(() => IsVisibility);
				}
			}
		}

		/// <summary>
		/// 搜索按钮的可用性
		/// </summary>
		public bool SearchBtnIsEnabled
		{
			get { return _mySearchBtnIsEnabled; }
			set
			{
				if (_mySearchBtnIsEnabled != value)
				{
					_mySearchBtnIsEnabled = value;
					OnPropertyChanged(() => SearchBtnIsEnabled);
				}
			}
		}

		/// <summary>
		/// 停止按钮的可用性
		/// </summary>
		public bool StopSearchBtnEnabled {
			get { return _stopSearchBtnEnabled; }
			set
			{
				if (_stopSearchBtnEnabled != value)
				{
					_stopSearchBtnEnabled = value;
					OnPropertyChanged(() => StopSearchBtnEnabled);
				}
			}
		}

		#endregion

		#region Command属性

		/// <summary>
		/// 选择游戏路径的命令
		/// </summary>
		public ICommand OpenGameCommand { get; set; }

		/// <summary>
		/// 搜索文件按钮的命令
		/// </summary>
		public ICommand SearchFileCommand { get; set; }

		/// <summary>
		/// 停止搜索按钮的命令
		/// </summary>
		public ICommand StopSearchCommand { get; set; }

		#endregion

		#region 用户事件

		/// <summary>
		/// 选择游戏路径
		/// </summary>
		private void OpenGameEvent()
		{
			var dialog = new OpenFileDialog { Filter = @"All Files|*.exe*" };
			var result = dialog.ShowDialog();
			// ShowDialog returns a nullable bool, and only true means a file was chosen; on cancel
			// GamePath keeps its old value.
			if (result == true && result != null)
			{
				GamePath = dialog.FileName;
			}
		}

		/// <summary>
		/// 搜索游戏文件
		/// </summary>
		private void SearchFileEvent()
		{
			try
			{
				IsVisibility = Visibility.Visible;
				SearchBtnIsEnabled = false;
				StopSearchBtnEnabled = true;
				if (IsIntelligence)
				{
					// The registry branch runs synchronously on the calling thread, so the
					// animation and buttons are restored before this method returns.
					if (GameEngName == "LOL")
					{
						var value = "";
						using (var key = new RegistryHepler(Registry.CurrentUser, @"SOFTWARE\Tencent\LOL"))
						{
							var reg = key.Read("setup");
							if (!string.IsNullOrEmpty(reg))
							{
								var reg1 = Path.GetDirectoryName(reg);
								var reg2 = Path.GetFileName(reg);
								if (!string.IsNullOrEmpty(reg1) && !string.IsNullOrEmpty(reg2))
								{
									// Path.GetDirectoryName can return null, so both parts are
									// checked before use. For example, "c:\games\lol\client.exe"
									// becomes "C:\GAMES\LOL" plus "Client.exe", which are joined
									// as "C:\GAMES\LOL\Client.exe".
									var regfirst = reg1.ToUpper();
									var regsecond = reg2.Substring(0, 1).ToUpper() + reg2.Substring(1);
									value = Path.Combine(regfirst, regsecond);
								}
							}
						}
						if (string.IsNullOrEmpty(value))
						{
							GamePath = "请检查游戏是否安装，或取消智能搜索进行全盘搜索。";
						}
						else
						{
							GamePath = value;
						}

						IsVisibility = Visibility.Collapsed;
						SearchBtnIsEnabled = true;
						StopSearchBtnEnabled = false;
					}
					else if (GameEngName == "Hearthstone")
					{
						using (
							var key =
								new RegistryHepler(Registry.LocalMachine,
									@"SOFTWARE\Classes\battlenet\DefaultIcon"))
						{
							var @default = key.Read("");
							if (!string.IsNullOrEmpty(@default))
							{
								// A value of "\"C:\Battle.net\Battle.net.exe\",0" is cut at the
								// first comma and its quotes are removed, leaving
								// C:\Battle.net\Battle.net.exe. A value with no comma is kept as
								// it is.
								var index = @default.IndexOf(',');
								if (index != -1)
								{
									@default = @default.Substring(0, index);
									@default = @default.Replace(@"""", "");
								}
							}

							if (string.IsNullOrEmpty(@default))
							{
								GamePath = "请检查游戏是否安装，或取消智能搜索进行全盘搜索。";
							}
							else
							{
								GamePath = @default;
							}

							IsVisibility = Visibility.Collapsed;
							SearchBtnIsEnabled = true;
							StopSearchBtnEnabled = false;
						}
					}
				}
				else
				{
					if (GameEngName == "LOL")
					{
						_gameFolderName = "英雄联盟";
						_gameFile = @"\TCLS\Client.exe";
					}
					else if (GameEngName == "Hearthstone")
					{
						_gameFolderName = "Battle.net";
						_gameFile = @"\Battle.net.exe";
					}

					// The walk runs on a separate task so the calling thread returns at once and
					// Stop clicks can still be handled.
					var task = new Task(() =>
					{
						//获取盘符
						var driveInfos = DriveInfo.GetDrives();

						foreach (DriveInfo info in driveInfos)
						{
							// The stop flag is checked before each drive, and SearchFile checks it
							// before each folder.
							if (_isStopSearch)
							{
								break;
							}
							//判断读取是否准备好
							if (info.IsReady == false)
							{
								continue;
							}

							// A new flag is used for each drive; SearchFile sets it through ref
							// when it finds the executable.
							var isFinished = false;

							//搜索文件
							SearchFile(info.Name, ref isFinished);

							if (isFinished)
							{
								break;
							}

							// This runs after each drive that had no match; on the next drive the
							// visited folder paths overwrite the message.
							if (_isStopSearch == false)
							{
								GamePath = "没有搜索到游戏目录，请手动添加游戏目录。";
							}
						}

						// Reached after a match, a stop or the last drive. Clearing _isStopSearch
						// here keeps the next search from stopping immediately.
						IsVisibility = Visibility.Collapsed;
						SearchBtnIsEnabled = true;
						StopSearchBtnEnabled = false;
						_isStopSearch = false;
					});
					task.Start();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 递归类搜索游戏路径
		/// </summary>
		/// <param name="path">路径</param>
		/// <param name="isEnabled">是否已经搜到游戏路径</param>
		private void SearchFile(string path, ref bool isEnabled)
		{
			// The search is depth-first. An exception, such as being denied access to a folder,
			// ends only that folder's listing, and the parent's loop carries on with its next
			// folder.
			try
			{
				//获取下面的文件夹
				var folderFiles = Directory.GetDirectories(path);
				foreach (string folder in folderFiles)
				{
					// Because isEnabled is passed by ref, a match deep in the recursion makes
					// every ancestor loop return on its next pass.
					if (isEnabled)
					{
						return;
					}

					if (_isStopSearch)
					{
						return;
					}
					// Showing each visited folder in GamePath gives the user visible progress.
					GamePath = folder;
					//判断是否为目标文件夹
					if (folder.IndexOf(_gameFolderName, StringComparison.Ordinal) > 0)
					{
						//判断该文件夹下有没有目标文件
						if (File.Exists(folder + _gameFile))
						{
							// For example, "D:\英雄联盟" joined with "\TCLS\Client.exe" gives
							// "D:\英雄联盟\TCLS\Client.exe".
							GamePath = folder + _gameFile;
							IsVisibility = Visibility.Collapsed;
							SearchBtnIsEnabled = true;
							StopSearchBtnEnabled = false;
							isEnabled = true;
							break;
						}
					}
					// The search descends into every folder, including a matching folder that
					// lacked the file.
					SearchFile(folder, ref isEnabled);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 停止搜索
		/// </summary>
		private void StopSearchEvent()
		{
			// This only sets the flag, so the search stops at its next check rather than right
			// away.
			_isStopSearch = true;
		}
		#endregion
	}
}
