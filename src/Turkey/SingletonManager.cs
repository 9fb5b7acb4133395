/*
 * Gives the game one shared instance through which its main scene components are reached. Each
 * component is found on first read and then cached. Most getters search the loaded scene with
 * FindObjectOfType. SoundTrigger and BackButtonAction come from those types' own instances, and
 * SkinManager is built here as a plain object. A getter read before its component is loaded
 * returns null.
 */
using UnityEngine;

namespace Turkey
{
	public sealed class SingletonManager
	{
		private static SingletonManager _instance = null;
		private static readonly object padlock = new object();

		private CanvasManager _canvasManager;

		public CanvasManager CanvasManager
		{
			get
			{
				// A null cache triggers a fresh scene search, and so does a destroyed component,
				// which Unity's equality treats as null; if nothing is found the getter returns
				// null and searches again next time.
				if (_canvasManager == null)
				{
					_canvasManager = GameObject.FindObjectOfType(typeof(CanvasManager)) as CanvasManager;
				}
				return _canvasManager;
			}
		}

		private Main _main;

		public Main Main
		{
			get
			{
				if (_main == null)
				{
					_main = GameObject.FindObjectOfType(typeof(Main)) as Main;
				}
				return _main;
			}
		}

		private BoosterEvent _boosterEvent;

		public BoosterEvent BoosterEvent
		{
			get
			{
				if (_boosterEvent == null)
				{
					_boosterEvent = GameObject.FindObjectOfType(typeof(BoosterEvent)) as BoosterEvent;
				}
				return _boosterEvent;
			}
		}

		private GUIEventListener _guiEventListener;

		public GUIEventListener GuiEventListener
		{
			get
			{
				if (_guiEventListener == null)
				{
					_guiEventListener = GameObject.FindObjectOfType(typeof(GUIEventListener)) as GUIEventListener;
				}
				return _guiEventListener;
			}
		}

		private SoundTrigger _soundTrigger;

		public SoundTrigger SoundTrigger
		{
			get
			{
				// Reads SoundTrigger.Instance on every access instead of caching it, so this
				// follows that type's current instance.
				_soundTrigger = SoundTrigger.Instance;
				return _soundTrigger;
			}
		}

		private GameEngineTimeBased _gameEngineTimeBased;

		public GameEngineTimeBased GameEngineTimeBased
		{
			get
			{
				if (_gameEngineTimeBased == null)
				{
					_gameEngineTimeBased = GameObject.FindObjectOfType(typeof(GameEngineTimeBased)) as GameEngineTimeBased;
				}
				return _gameEngineTimeBased;
			}
		}

		private XPRankCircle _xpRankCircle;

		public XPRankCircle XPRankCircle
		{
			get
			{
				if (_xpRankCircle == null)
				{
					_xpRankCircle = GameObject.FindObjectOfType(typeof(XPRankCircle)) as XPRankCircle;
				}
				return _xpRankCircle;
			}
			// Setting a value replaces the cached circle; setting null makes the next read search
			// the scene again.
			set { _xpRankCircle = value; }
		}

		private ShamanRanking _shamanRanking;

		public ShamanRanking ShamanRanking
		{
			get
			{
				if (_shamanRanking == null)
				{
					_shamanRanking = GameObject.FindObjectOfType(typeof(ShamanRanking)) as ShamanRanking;
				}
				return _shamanRanking;
			}
		}

		private HomeBottomMenuHelper _homeBottomMenuHelper;

		public HomeBottomMenuHelper HomeBottomMenuHelper
		{
			get
			{
				if (_homeBottomMenuHelper == null)
				{
					_homeBottomMenuHelper = GameObject.FindObjectOfType(typeof(HomeBottomMenuHelper)) as HomeBottomMenuHelper;
				}
				return _homeBottomMenuHelper;
			}
		}
		
		private IphoneXFixer _iPhoneXFixer;
		
		private BackButtonAction _backButtonAction;
		
		public BackButtonAction BackButtonAction
		{
			get
			{
				if (_backButtonAction == null)
				{
					_backButtonAction = BackButtonAction.SingleInstance;
				}
				return _backButtonAction;
			}
		}

		private SkinManager _skinManager;
		
		public SkinManager SkinManager
		{
			get
			{
				if (_skinManager == null)
				{
					// Created once and never cleared, so its loaded skin and selection are shared
					// by every caller.
					_skinManager = new SkinManager();
				}

				return _skinManager;
			}
		}
		
		SingletonManager() { }

		public static SingletonManager Instance
		{
			get
			{
				// The lock is taken on every read, so threads reading at once still get the same
				// instance.
				lock (padlock)
				{
					if (_instance == null)
					{
						_instance = new SingletonManager();
					}
					return _instance;
				}
			}
		}
	}
}
