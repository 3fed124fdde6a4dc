// Part of the Unity engine stand-in: the frame driver (stand-in only), messages, coroutines, invokes,
// filling of inspector fields on AddComponent, and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Raised by Reset, after every object is gone, so other stand-ins clear their static state.</summary>
		public static event Action OnReset;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;
		/// <summary>Exceptions thrown by messages, coroutines and invokes (logged, as Unity does, and kept here).</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>Length of a null inspector array of objects not in sLengths: above the highest index src uses (textLabel[7], 10 seats).</summary>
		public const int ArrayLength = 10;
		/// <summary>The lengths the scene files give the arrays whose length the code depends on.</summary>
		static readonly Dictionary<string, int> sLengths = new Dictionary<string, int>
		{
			{ "AttendanceLayer.rewards", 7 }, { "Character.spriteFace", 3 }, { "DateRoomScene.cards", 2 }, { "DateRoomScene.acrylicObj", 2 },
			{ "DateRoomScene.acrylicInfos", 2 }, { "DateRoomScene.tabs", 5 }, { "EventSelectLayer.eventBtns", 2 }, { "PosterLayer.manItems", 2 }, { "PosterLayer.cards", 2 },
			{ "PrologueScene.hearts", 5 }, { "SelectLayer.normalSelectItems", 3 }, { "SelectLayer.cashSelectItems", 2 },
			{ "Mission.reward", 1 }, { "Mission.btns", 3 }, { "SocialType.btns", 2 }, { "SNSLayer.tabs", 3 }, { "SNSDrawItem.items", 2 },
		};
		/// <summary>References the scene files give inside an object: Owner.part.field is the owner's field named by the value,
		/// or with "" the owner object's own component; Owner.field is the object (or that object's component of the field's type) of the
		/// owner's component named by the value, or by Type.field of the Type being built around it (an input shows its text on the owner's label;
		/// the room's animation is the poster's; the share panel is the share layer's; the man list is the centring grid the arrows step).</summary>
		static readonly Dictionary<string, string> sLinks = new Dictionary<string, string>
		{
			{ "PansignEntry.firstInput.label", "firstName" }, { "PansignEntry.lastInput.label", "lastName" },
			{ "PansignEntry.monthInput.label", "month" }, { "PansignEntry.dayInput.label", "day" },
			{ "WaitScene.posterLayer.changeAnim", "" }, { "BaseScene.ShareLayer", "twitterShareLayer" },
			{ "ManSelectScene.listParent", "center" }, { "OnDirSelect.center", "ManSelectScene.center" }, { "OnDirSelect.grid", "ManSelectScene.center" },
		};
		/// <summary>Objects the scene files hold that no field names: under Owner (or Owner.field's object, Owner.field.field's), one child a
		/// "[page/]Type[(field=value)]" (in the owner's child of that page's name); for an array field, one on each element's own object (the room's tabs
		/// tell their man; the base scene's AudioController prefab holds the sound effects; the star shop's social rows, Instagram and Tumblr each
		/// in its language's object; the man list and its arrows; the maid package in the set row's package button; the feed's draw set cards).</summary>
		static readonly Dictionary<string, string[]> sHeld = new Dictionary<string, string[]>
		{
			{ "WaitScene.posterAnim", new[] { "ShowTip" } }, { "SNSLayer", new[] { "SNSTable", "SNSTable(isFavorite=true)", "drawPage/SNSDrawItem(type=SET_1,itemsNum=2011 2012)",
				"drawPage/SNSDrawItem(type=SET_2,itemsNum=2021 2022)", "drawPage/SNSDrawItem(type=SET_3,itemsNum=2031 2032)", "drawPage/SNSDrawItem(type=SET_4,itemsNum=2041 2042)" } },
			{ "SNSTable", new[] { "SNSMessage", "SNSMessage", "SNSMessage" } },
			{ "FavoriteLayer", new[] { "FavoriteSeat(chr=WOOBIN)", "FavoriteSeat(chr=HAEJIN)", "FavoriteSeat(chr=DOWON)", "FavoriteSeat(chr=TAEHEE)", "FavoriteSeat(chr=PARANG)" } },
			{ "WaitScene", new[] { "PremiumBox", "AlbumAlarm" } }, { "WaitScene.heroineObj", new[] { "Character" } }, { "ShopLayer.setItem.packageBtn", new[] { "MaidPackage" } },
			{ "PackageLayer", new[] { "PackageInfo(type=Maid)", "PackageInfo(type=Star)", "PackageInfo(type=AnswerSheet)" } },
			{ "DateRoomScene.tabs", new[] { "CharacterType(chr=WOOBIN)", "CharacterType(chr=HAEJIN)", "CharacterType(chr=DOWON)", "CharacterType(chr=TAEHEE)", "CharacterType(chr=PARANG)" } },
			{ "MissionLayer.freeMission", new[] { "Mission(missionNum=1)" } },
			{ "MissionLayer", new[] { "Mission(missionNum=2)", "Mission(missionNum=3)", "Mission(missionNum=4)", "Mission(missionNum=5)", "Mission(missionNum=6)", "Mission(missionNum=7)" } },
			{ "BaseScene", new[] { "AudioController(mSoundFX=alert button change cover drawResult loveup open popup star truck)" } },
			{ "FreeChargeLayer", new[] { "SocialType(type=TWITTER_SHARE)", "SocialType(type=YOUTUBE)", "SocialType(type=FACEBOOK_LIKE)" } },
			{ "FreeChargeLayer.mInstar", new[] { "SocialType(type=INSTAGRAM)" } }, { "FreeChargeLayer.mTumblr", new[] { "SocialType(type=TUMBLR)" } },
			{ "ManSelectScene.listParent", new[] { "AcrylicInfo(chr=WOOBIN)", "AcrylicInfo(chr=HAEJIN)", "AcrylicInfo(chr=DOWON)", "AcrylicInfo(chr=TAEHEE)", "AcrylicInfo(chr=PARANG)" } },
			{ "ManSelectScene", new[] { "OnDirSelect(dir=Left)", "OnDirSelect(dir=Right)" } },
		};
		/// <summary>Parts the scene files keep in a pivot that starts hidden: Owner.array's objects (or Owner.field's) sit under the owner's pivot named by the value
		/// (the top bar's title label is in its title group, hidden while the bar shows the free charges; a shop row's name, price and buttons).</summary>
		static readonly Dictionary<string, string> sPivots = new Dictionary<string, string>
		{
			{ "PosterLayer.manItems", "itemPivot" }, { "PosterLayer.cards", "cardPivot" }, { "BaseScene.titleLabel", "title" },
			{ "ShopItem.itemName", "pivot" }, { "ShopItem.itemPrice", "pivot" }, { "ShopItem.btns", "pivot" }, { "ShopItem.previewBtn", "pivot" },
		};
		/// <summary>Values the scene files give the elements of an array: Owner.array, the same to every element or, split by |, one to each
		/// (the paid choices are CASH; the room's tabs are one radio group; the attendance days' rewards).</summary>
		static readonly Dictionary<string, string> sValues = new Dictionary<string, string>
		{
			{ "SelectLayer.cashSelectItems", "type=CASH" }, { "DateRoomScene.tabs", "group=1" }, { "SNSLayer.tabs", "group=2" },
			{ "AttendanceLayer.rewards", "rewardCount=100|rewardType=DRAWITEM,drawItemType=1,rewardCount=100|rewardCount=150|rewardCount=200|rewardCount=250|rewardCount=300|rewardType=DRAWITEM,drawItemType=2,rewardCount=500" },
		};
		/// <summary>Events the scene files' clips call at their end: Owner.field's animation, ending a clip under the named layer, calls the message on the owner
		/// (the slot's reward alert ends the opening the reward popup plays, after the reward; the row's plays before it call none).</summary>
		static readonly Dictionary<string, string> sEvents = new Dictionary<string, string> { { "AttendanceReward.attendanceAnim", "AttendanceRewardLayer.RewardAlert" } };
		/// <summary>Tabs the scene files bind to pages: each of Owner.tabs shows, while it is on, the owner's next child of the name in the same place
		/// (the feed's first tab its messages, the second its favourites, the third the draw set cards); the first starts on.</summary>
		static readonly Dictionary<string, string> sToggles = new Dictionary<string, string> { { "SNSLayer.tabs", "SNSTable SNSTable drawPage" } };
		/// <summary>Buttons the scene files bind to a tapped method ("Type.Method", or "Type.Method ARG" for one argument) that the game's code
		/// hides or turns off (collider or UIButton): the field on the tapped component that holds it ("field[i]" one element; an array, any
		/// of them; "" the component's own object), or "Type(field=value).field" another's ("Type()" any of that type); $0 is the argument, @0 the button the argument
		/// is read from; "a|b" either. A tap finds its button shown and on, as a player sees it.</summary>
		public static readonly Dictionary<string, string> buttons = new Dictionary<string, string>
		{
			{ "DateRoomScene.OnBuy", "btns[0]" }, { "DateRoomScene.OnEquip", "btns[1]" }, { "DateRoomScene.OnStrip", "btns[2]" }, { "DateRoomScene.OnPreview", "preivewBtn" },
			{ "Mission.OnReward", "btns[1]" }, { "AttendanceReward.OnReward", "btnCollider" }, { "EndingButton.OnEndingView", "buttonCol" },
			{ "FreeChargeLayer.OnSocialEvent", "SocialType(type=$0).btns[0]" }, { "TopBarManager.OnSocialEvent TWITTER_SHARE", "Twitter" },
			{ "TopBarManager.OnSocialEvent TUMBLR", "Tumblr" }, { "TopBarManager.OnSocialEvent INSTAGRAM", "Instagram" },
			{ "ShopLayer.OnBuy", "ShopItem(mItemNum=$0).btns[0]" }, { "ShopLayer.OnEquipItem", "ShopItem(mItemNum=$0).btns[1]" },
			{ "ShopLayer.OnStripItem", "ShopItem(mItemNum=$0).btns[2]" }, { "ShopLayer.OnPreview", "ShopItem(mItemNum=$0).previewBtn" },
			{ "ShopLayer.OnMaid", "MaidPackage().btns[0]|MaidPackage().btns[1]|MaidPackage().buybtnCol" }, { "WaitScene.OnShopOpen", "@0.btnCollider" },
			{ "PackageLayer.BuyPackage", "PackageInfo(type=$0).btn[0]" }, { "ManItem.OnBuy", "btns[0]" }, { "ManItem.OnEquipItem", "btns[1]" }, { "ManItem.OnStripItem", "btns[2]" },
			{ "AlbumLayer.OnPlay", "btns[0]" }, { "AlbumLayer.OnPause", "btns[1]" }, { "SettingLayer.OnCloudLogin", "btn" },
			{ "PrologueScene.OnPass", "passBtn" }, { "PrologueScene.OnTalkPass", "talkBtn" }, { "PrologueScene.OnSkip", "skipBtn" },
			{ "EpisodeScene.OnSkip", "skipBtn" }, { "MinicutLayer.OnSkip", "skipCol" }, { "ItemMinicutLayer.OnSkip", "skipCol" },
			{ "ManSelectScene.OnEpisodeStart", "AcrylicInfo(chr=$0)" }, { "HeroinePreviewBtn.OnPress", "" }, { "SNSDrawItem.OnBuy", "buyBtn" },
			{ "DrawResultLayer.OnVideoReDraw", "videoBtn" }, { "SelectLayer.OnVideoHint", "videoHintBtn" }, { "IllustLayer.OnShare", "shareBtn" },
			{ "TwitterShareLayer.OnShare", "shareBtn" }, { "TitleScene.OnPromotionCode", "couponBtn" }, { "SNSLayer.OnDraw", "drawBtn" },
			{ "SecretCard.OnStoryView", "openLock[0]" }, { "DateCard.OnStoryView", "openLock[0]" }, { "SpecialDateCard.OnStoryView", "openLock[0]" },
		};
		/// <summary>Panels the scene files hold closed until the code opens them with SetActive(true): Owner.field (a set row's preview button never opens).</summary>
		static readonly HashSet<string> sClosed = new HashSet<string>
		{
			"EpisodeScene.selectLayer", "EpisodeScene.eventSelectLayer", "EpisodeScene.specialDateLayer", "EpisodeScene.illustLayer",
			"EpisodeScene.mobileMessageManager", "EpisodeScene.fade", "EpisodeScene.blackBg", "SelectLayer.normalSelect", "SelectLayer.cashSelect",
			"WaitScene.storyAndEndingBtn1", "BaseScene.backWall", "ShopItem.previewBtn",
		};

		internal static double time;
		internal static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Invocation> sInvokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> sDoomed = new List<KeyValuePair<Object, double>>();
		internal static int buildDepth;
		internal static readonly List<Component> pending = new List<Component>();
		const BindingFlags ALL = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

		/// <summary>One frame: Start of new components, Update, coroutines, invokes, animations, LateUpdate,
		/// end-of-frame coroutines, pending Destroy, then game time advances by Time.deltaTime.</summary>
		public static void Frame()
		{
			frame++;
			objects.RemoveAll(g => g.mDestroyed);
			behaviours.RemoveAll(b => b.mDestroyed);
			routines.RemoveAll(c => c.done);
			Behaviour[] all = behaviours.ToArray();
			foreach (Behaviour b in all)
				if (b.mLive && !b.mStarted) { b.mStarted = true; if (b is MonoBehaviour) Send(b, "Start"); }
			foreach (Behaviour b in all)
				if (b.mLive && b.mStarted) Send(b, "Update");
			Resume(false);
			foreach (Invocation v in sInvokes.ToArray())
			{
				if (v.done || v.at > time + 1e-6 || v.since >= frame) continue;
				if (v.owner == null) { v.done = true; continue; }
				if (!v.owner.gameObject.activeInHierarchy) continue;
				if (v.rate > 0) v.at += v.rate; else v.done = true;
				Send(v.owner, v.name);
			}
			sInvokes.RemoveAll(v => v.done);
			foreach (Behaviour b in all)
				if (b.mLive) b.Tick(deltaTime);
			foreach (Behaviour b in all)
				if (b.mLive && b.mStarted) Send(b, "LateUpdate");
			Resume(true);
			List<KeyValuePair<Object, double>> due = sDoomed.FindAll(d => d.Value <= time + 1e-6);
			sDoomed.RemoveAll(d => d.Value <= time + 1e-6);
			foreach (KeyValuePair<Object, double> d in due) Kill(d.Key);
			time += deltaTime;
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run(float seconds)
		{
			double end = time + seconds;
			while (time < end - 1e-6) Frame();
		}

		/// <summary>Leaves the engine as new: OnApplicationQuit to every behaviour, every object and scene
		/// destroyed, coroutines, invokes, time, PlayerPrefs cache and settings cleared; then OnReset.</summary>
		public static void Reset()
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.mDestroyed && b is MonoBehaviour) Send(b, "OnApplicationQuit");
			for (int pass = 0; pass < 5 && objects.Exists(g => !g.mDestroyed); pass++)
				foreach (GameObject g in objects.ToArray())
					if (!g.mDestroyed && g.transform.parent == null) Kill(g);
			objects.Clear(); behaviours.Clear(); routines.Clear(); sInvokes.Clear(); sDoomed.Clear(); pending.Clear();
			buildDepth = 0; time = 0; frame = 0; quitRequested = false; errors.Clear();
			SceneManager.Clear();
			Application.targetFrameRate = -1;
			PlayerPrefs.Forget();
			Caching.Forget();
			Resources.Forget();
			RenderTexture.active = null;
			if (OnReset != null) OnReset();
		}

		internal static void Fail(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors.Add(e);
			Debug.LogException(e);
		}

		// ---- messages -------------------------------------------------------------------------
		static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The most derived method of that name taking args parameters (or none when args is 1), public or not.</summary>
		internal static MethodInfo Method(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			for (int n = args; n >= 0 && found == null; n--)
				for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(ALL))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == n) { found = m; break; }
			sMethods[key] = found;
			return found;
		}

		/// <summary>Calls the message if the component has it; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Send(Component c, string name, object arg = null, int args = 0)
		{
			MethodInfo m = Method(c.GetType(), name, args);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, args == 0 || m.GetParameters().Length == 0 ? null : new object[] { arg });
				IEnumerator e = r as IEnumerator;
				MonoBehaviour mb = c as MonoBehaviour;
				if (e != null && mb != null) mb.StartCoroutine(e);
			}
			catch (Exception e) { Fail(e); }
			return true;
		}

		// ---- activation -----------------------------------------------------------------------
		/// <summary>Brings a component in line with its object's state: Awake when first active,
		/// OnEnable/OnDisable when it becomes live or not; inactive objects lose their coroutines.</summary>
		internal static void Sync(Component c)
		{
			if (c.mDestroyed || c.mPending) return;
			bool act = c.mGameObject.activeInHierarchy && !c.mDying;
			if (act && !c.mAwake)
			{
				c.mAwake = true;
				Send(c, "Awake");
				if (c.mDestroyed) return;
				act = c.mGameObject.activeInHierarchy && !c.mDying;
			}
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				bool live = act && b.mEnabled && c.mAwake;
				if (live != b.mLive)
				{
					b.mLive = live;
					if (live) { Send(b, "OnEnable"); b.Enabled(); }
					else { Send(b, "OnDisable"); b.Disabled(); }
				}
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (!act && mb != null) mb.StopAllCoroutines();
		}

		internal static void SyncTree(GameObject root)
		{
			foreach (GameObject g in root.Tree())
				foreach (Component c in g.mComponents.ToArray()) Sync(c);
		}

		/// <summary>Ends a build batch: the components made by one AddComponent/Instantiate wake together.</summary>
		internal static void Flush()
		{
			while (pending.Count > 0)
			{
				Component[] list = pending.ToArray();
				pending.Clear();
				foreach (Component c in list) c.mPending = false;
				foreach (Component c in list) Sync(c);
			}
		}

		// ---- field filling --------------------------------------------------------------------
		static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Fields a scene or prefab would hold: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		internal static FieldInfo[] Serialized(Type type)
		{
			FieldInfo[] r;
			if (sFields.TryGetValue(type, out r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(ALL))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return sFields[type] = list.ToArray();
		}

		static bool IsAsset(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !t.ContainsGenericParameters;
		}

		/// <summary>Fills null inspector fields as a scene would.</summary>
		internal static void Fill(Component c, List<Component> chain)
		{
			chain.Add(c);
			foreach (FieldInfo f in Serialized(c.GetType()))
			{
				if (f.IsDefined(typeof(HideInInspector), true)) continue;
				Type t = f.FieldType;
				object v = f.GetValue(c);
				if (t == typeof(string)) { if (v == null) f.SetValue(c, ""); }
				else if (t.IsArray)
				{
					Type et = t.GetElementType();
					if (!IsAsset(et)) { if (v == null) f.SetValue(c, Array.CreateInstance(et, 0)); continue; }
					int n;
					// A length the scene gives replaces the field's own initial array.
					Array a = sLengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out n) ? Array.CreateInstance(et, n) : (Array)v ?? Array.CreateInstance(et, ArrayLength);
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null) a.SetValue(Make(et, c, f.Name + i, chain), i);
					f.SetValue(c, a);
				}
				else if (v != null) continue;
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (IsAsset(t)) f.SetValue(c, Make(t, c, f.Name, chain));
			}
			foreach (KeyValuePair<string, string> l in sLinks)
			{
				string[] k = l.Key.Split('.');
				if (k[0] != c.GetType().Name) continue;
				if (k.Length == 2)
				{
					string[] v = l.Value.Split('.');
					Component from = v.Length > 1 ? chain.Find(x => x.GetType().Name == v[0]) : c;
					GameObject at = ((Component)from.GetType().GetField(v[v.Length - 1]).GetValue(from)).gameObject;
					FieldInfo lf = c.GetType().GetField(k[1]);
					lf.SetValue(c, lf.FieldType == typeof(GameObject) ? at : at.Get(lf.FieldType) ?? at.Add(lf.FieldType, chain));
					continue;
				}
				object part = c.GetType().GetField(k[1]).GetValue(c);
				FieldInfo pf = part.GetType().GetField(k[2]);
				pf.SetValue(part, l.Value == "" ? c.gameObject.Get(pf.FieldType) ?? c.gameObject.Add(pf.FieldType, chain) : c.GetType().GetField(l.Value).GetValue(c));
			}
			foreach (KeyValuePair<string, string[]> h in sHeld)
			{
				string[] k = h.Key.Split('.');
				if (k[0] != c.GetType().Name) continue;
				object o = c;
				for (int i = 1; i < k.Length; i++) o = o.GetType().GetField(k[i]).GetValue(o);
				if (o is Array each)
				{
					for (int i = 0; i < each.Length; i++) Resources.Add(((Component)each.GetValue(i)).gameObject, h.Value[i], chain);
					continue;
				}
				Transform at = o is GameObject go ? go.transform : ((Component)o).transform;
				foreach (string s in h.Value)
				{
					string[] p = s.Split('/', 2);
					Transform under = p.Length == 1 ? at : at.mChildren.Find(x => x.name == p[0]);
					if (under == null) { under = new GameObject(p[0]) { mBuilt = true }.transform; under.SetParent(at, false); }
					GameObject g = new GameObject(p[p.Length - 1].Split('(')[0]) { mBuilt = true };
					g.transform.SetParent(under, false);
					Resources.Add(g, p[p.Length - 1], chain);
				}
			}
			foreach (KeyValuePair<string, string> l in sToggles)
			{
				string[] k = l.Key.Split('.');
				if (k[0] != c.GetType().Name) continue;
				UIToggle[] tabs = (UIToggle[])c.GetType().GetField(k[1]).GetValue(c);
				List<Transform> pages = new List<Transform>(c.transform.mChildren);
				string[] names = l.Value.Split(' ');
				for (int i = 0; i < tabs.Length && i < names.Length; i++)
				{
					UIToggle tab = tabs[i];
					GameObject page = pages.Find(p => p.name == names[i]).gameObject;
					pages.Remove(page.transform);
					page.mActiveSelf = i == 0;
					tab.onChange.Add(new EventDelegate(() => page.SetActive(tab.value)));
				}
				tabs[0].Set(true, false);
			}
			foreach (KeyValuePair<string, string> l in sPivots)
			{
				string[] k = l.Key.Split('.');
				if (k[0] != c.GetType().Name) continue;
				GameObject pivot = (GameObject)c.GetType().GetField(l.Value).GetValue(c);
				pivot.mActiveSelf = false;
				object parts = c.GetType().GetField(k[1]).GetValue(c);
				foreach (object e in parts as Array ?? new[] { parts }) (e as GameObject ?? ((Component)e).gameObject).transform.SetParent(pivot.transform, false);
			}
			foreach (KeyValuePair<string, string> l in sValues)
			{
				string[] k = l.Key.Split('.');
				if (k[0] != c.GetType().Name) continue;
				Array a = (Array)c.GetType().GetField(k[1]).GetValue(c);
				string[] v = l.Value.Split('|');
				for (int i = 0; i < a.Length; i++) Resources.Values((Component)a.GetValue(i), v[i % v.Length]);
			}
			foreach (KeyValuePair<string, string> l in sEvents)
			{
				string[] k = l.Key.Split('.');
				if (k[0] != c.GetType().Name) continue;
				Animation anim = (Animation)c.GetType().GetField(k[1]).GetValue(c);
				anim.mEventOwner = c;
				anim.mEvent = l.Value;
			}
			chain.RemoveAt(chain.Count - 1);
		}

		static object Make(Type t, Component owner, string name, List<Component> chain)
		{
			bool component = typeof(Component).IsAssignableFrom(t);
			if (component)
			{
				for (int i = chain.Count - 1; i >= 0; i--)
					if (t.IsInstanceOfType(chain[i])) return chain[i];
				// A scene is never a part of another: a field of a scene type outside its own scene stays empty.
				if (!Concrete(t) || FindType("BCScene")?.IsAssignableFrom(t) == true) return null;
			}
			else if (t != typeof(GameObject)) return Placeholder(t, name);
			GameObject child = new GameObject(name) { mBuilt = true };
			bool layer = component && Opens(t);
			// A closed layer sits inactive in its scene until its StartLayer opens it; one a layer opens sits beside it, not inside it.
			child.transform.SetParent(layer && Opens(owner.GetType()) && owner.transform.parent != null ? owner.transform.parent : owner.transform, false);
			if (layer || sClosed.Contains(owner.GetType().Name + "." + name)) child.mActiveSelf = false;
			return !component ? child : t == typeof(Transform) ? child.transform : (object)child.Add(t, chain);
		}

		internal static bool Concrete(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}

		static readonly Dictionary<Type, bool> sOpens = new Dictionary<Type, bool>();

		/// <summary>Whether t is a BCLayer whose most derived StartLayer calls SetActive(true) (ldc.i4.1, then call/callvirt SetActive).</summary>
		static bool Opens(Type t)
		{
			bool r;
			if (sOpens.TryGetValue(t, out r)) return r;
			Type layer = FindType("BCLayer");
			MethodInfo m = layer != null && layer.IsAssignableFrom(t) ? t.GetMethod("StartLayer", Type.EmptyTypes) : null;
			byte[] il = m == null ? null : m.GetMethodBody().GetILAsByteArray();
			for (int i = 0; il != null && !r && i + 5 < il.Length; i++)
				if (il[i] == 0x17 && (il[i + 1] == 0x28 || il[i + 1] == 0x6F))
					try { r = m.Module.ResolveMethod(BitConverter.ToInt32(il, i + 2)).Name == "SetActive"; } catch (Exception) { }
			return sOpens[t] = r;
		}

		/// <summary>A blank asset (Sprite, Texture, AudioClip, TextAsset, ...) named name, or null for other types.</summary>
		internal static Object Placeholder(Type t, string name)
		{
			if (t == typeof(Object) || t == typeof(Texture)) t = t == typeof(Texture) ? typeof(Texture2D) : null;
			if (t == null || t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || t == typeof(AssetBundle)) return null;
			try
			{
				Object o = (Object)Activator.CreateInstance(t, true);
				o.name = name;
				return o;
			}
			catch (MissingMethodException) { return null; }
		}

		// ---- types by name --------------------------------------------------------------------
		static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

		/// <summary>The type of that (full) name in the loaded assemblies, loading referenced ones on a miss.</summary>
		internal static Type FindType(string name)
		{
			Type t;
			if (sTypes.TryGetValue(name, out t)) return t;
			t = Search(name);
			if (t == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					foreach (AssemblyName r in a.GetReferencedAssemblies())
						try { Assembly.Load(r); } catch (Exception) { }
				t = Search(name);
			}
			return sTypes[name] = t;
		}

		static Type Search(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		// ---- coroutines -----------------------------------------------------------------------
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, root = routine, method = method };
			co.stack.Push(routine);
			routines.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Runs the routine up to its next wait (kind 0 next frame, 1 seconds, 2 end of frame, 3 another routine).</summary>
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.done = true; Fail(e); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				co.since = frame;
				IEnumerator nested = y as IEnumerator;
				Coroutine other = y as Coroutine;
				WaitForSeconds w = y as WaitForSeconds;
				if (nested != null) { co.stack.Push(nested); continue; }
				if (other != null) { if (other.done) continue; co.kind = 3; co.other = other; return; }
				if (w != null) { co.kind = 1; co.until = time + w.mSeconds; return; }
				co.kind = y is WaitForEndOfFrame ? 2 : 0;
				return;
			}
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done) continue;
				bool go = endOfFrame ? co.kind == 2
					: co.kind == 0 ? co.since < frame
					: co.kind == 1 ? co.since < frame && time >= co.until - 1e-6
					: co.kind == 3 && co.other.done;
				if (go) Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in routines)
				if (co.owner == (object)owner && !co.done && match(co)) co.done = true;
		}

		// ---- invokes --------------------------------------------------------------------------
		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double at;
			public float rate;
			public int since;
			public bool done;
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay, float rate)
		{
			sInvokes.Add(new Invocation { owner = owner, name = name, at = time + delay, rate = rate, since = frame });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (Invocation v in sInvokes)
				if (v.owner == (object)owner && (name == null || v.name == name)) v.done = true;
		}

		// ---- destruction ----------------------------------------------------------------------
		internal static void Doom(Object o, float delay)
		{
			sDoomed.Add(new KeyValuePair<Object, double>(o, time + delay));
		}

		/// <summary>Destroys at once: OnDisable, OnDestroy (for awoken components), then the object reads as null.</summary>
		internal static void Kill(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				List<GameObject> tree = g.Tree();
				g.mDying = true;
				SyncTree(g);
				foreach (GameObject x in tree)
					foreach (Component k in x.mComponents.ToArray())
						if (k.mAwake && !(k is Transform) && !k.mDestroyed) Send(k, "OnDestroy");
				if (g.transform.mParent != null) g.transform.mParent.mChildren.Remove(g.transform);
				foreach (GameObject x in tree)
				{
					x.mDestroyed = true;
					foreach (Component k in x.mComponents) Drop(k);
				}
			}
			else if (c is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (c != null)
			{
				c.mDying = true;
				Sync(c);
				if (c.mAwake) Send(c, "OnDestroy");
				c.mGameObject.mComponents.Remove(c);
				Drop(c);
			}
			else o.mDestroyed = true;
		}

		static void Drop(Component c)
		{
			c.mDestroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			Stop(mb, co => true);
			CancelInvoke(mb, null);
		}
	}
}
