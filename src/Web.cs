/*
 * Wraps Unity WWW requests to a JSON web server. A Web instance collects named arguments and sends
 * them either as a form POST or as a query-string GET. It waits for the reply in a coroutine with
 * an optional timeout, parses the reply into a Hash, takes the error from the transport or from
 * the reply's "error" field, and then calls the caller's callback. GetTexture looks for an image
 * in a static in-memory dictionary first, then in PNG files under persistentDataPath, and only
 * then downloads it. The rest is event and reflection plumbing: EventsMap, reflection-bound event,
 * message and property delegates, a typed value converter and a start-once AsyncJob base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

using Hash = Vellatix.Json.Hash;
using Vellatix.Json;

namespace Vellatix {
	/// <summary>
	/// Класс для доступа к методам веб сервера через WWW. 
	/// Json-базированный протокол: все входные параметры кладутся в Hash и передаются
	/// серверу, сервер в ответ возвращает Hash, в котором по соглашению должно быть по крайней мере поле "result".
	/// </summary>
	/// <example>
	/// <code>
	/// void TestWeb(string userName, string password) {
	///     // Инициализируем web объект:
	///     // 1) urService
	///     // 2) имя метода, которые мы будем вызывать, у нас в примере login
	///     Web web = new Web(urService, "api_public_json.php?type=login");
	///                 
	///     web["name"] = userName; // Заполняем все необходимые параметры: логин
	///     web["pwd"] = password; //...пароль
	///
	///     // Посылаем запрос web серверу и обрабатываем ответ
	///     web.Post(MonoBehaviourComponent, delegate(Web w) {
	///          
	///     });        
	/// }  
	/// </code>
	/// </example>
	public class Web {
		private const string RESULT = "result";
		/// <summary>
		/// Name of the reply field whose non-empty value counts as a server-side error, but only
		/// when the transport itself reported none.
		/// </summary>
		private const string ERROR = "error";

		/// <summary>
		/// Static, so every Web instance shares it for the life of the process. It is keyed by the
		/// full composed URI, query string included.
		/// </summary>
		private static readonly Dictionary<String, Texture2D> _textureCache = new Dictionary<String, Texture2D>();
		public bool debugLog;
		/// <summary>
		/// debugLog traces requests and replies. debugError logs timeouts and errors and is on by
		/// default.
		/// </summary>
		public bool debugError = true;

		/// <summary>
		/// Assigning the same key twice overwrites the earlier value. Values are sent by Post as
		/// form fields and by Get as query parameters.
		/// </summary>
		private readonly Dictionary<String, object> _args = new Dictionary<String, object>();
		public readonly string server;
		public readonly string path;

		private WWW _query;

		private bool _isTimeout;
		private string _error;
	
		private Hash _hash;

		private bool _isDone;
		private string _text;
		private Texture2D _texture;

		public Web(String server, String path) {
			this.server = server;
			this.path = path;
		}

		/// <summary>
		/// Параметры POST-запроса
		/// </summary>
		public object this[string key] {
			// Reading a key that was never set throws KeyNotFoundException, as with any Dictionary
			// indexer.
			get { return _args[key]; }
			set { _args[key] = value; }
		}

		/// <summary>
		/// When skipOnError is true, the callback is not called on a timeout or an error. timeout
		/// is in seconds of Time.time; zero or less means wait without limit.
		/// </summary>
		public bool skipOnError;
		public float timeout;

		public Texture2D texture {
			get {
				// Reads the texture from the WWW lazily, and only when the reply produced text and
				// no error. A failed query was disposed and has null text or an error, so this
				// guard keeps it from being touched.
				if(_texture == null && _query != null && _text != null && !hasError) {
					_texture = _query.texture;
				}
				return _texture;
			}
		}

		public string text {
			get { return _text; }
		}

		public bool isDone {
			get { return _isDone; }
		}
		
		public Hash hash {
			get { return _hash; }
		}

		public bool isTimeout {
			get { return _isTimeout; }
		}

		public string error {
			get { return _error; }
		}

		public bool hasError {
			// True for transport errors and also for a non-empty "error" field in the reply.
			get { return !string.IsNullOrEmpty(error); }
		}

		/// <summary>
		/// Создает WWW-query для post-запроса.
		/// </summary>
		/// <returns>Созданная корутина</returns>
		public Coroutine Post(MonoBehaviour context, Action<Web> completed = null) {
			Uri url = new Uri(server + "/" + path);

			WWWForm form = new WWWForm();
			foreach(KeyValuePair<String, object> p in _args) {
				// byte[] values become binary parts and int values use the int overload.
				// Everything else goes through ToString, so a null value throws here.
				if(p.Value is byte[]) {
					form.AddBinaryData(p.Key, (byte[]) p.Value);
				} else if(p.Value is int) {
					form.AddField(p.Key, (int) p.Value);
				} else {
					form.AddField(p.Key, p.Value.ToString());
				}
			}

			if(debugLog) {
				Debug.Log(server + "/" + path + PrintUtils.PrintAll(_args, p => p.Key + ":" +p.Value, "\n"));
			}

			return Execute(context, new WWW(url.AbsoluteUri, form), completed);
		}

		/// <summary>
		/// Получает web-объект с запросом на создание get-запроса. После вызова возвращает созданный объект запроса, на который
		/// необходимо наложить проверку isDone после Update.
		/// </summary>
		public Coroutine Get(MonoBehaviour context, Action<Web> completed = null) {
			// GET puts every argument into the query string built by ComposeUri.
			string uri = ComposeUri();

			if(debugLog) {
				Debug.Log(uri);
			}

			WWW www = new WWW(uri);

			return Execute(context, www, completed);
		}
		
		private IEnumerator C_Wait(WWW www, Action<WWW, bool> callback) {
			var wasTimeout = false;
			// Without a timeout the coroutine yields the WWW itself. Otherwise it polls once per
			// frame. For example, timeout 5 started at Time.time 10 gives endTime 15; if the
			// request is still running at 15.02, the loop exits and wasTimeout is true.
			if (timeout <= 0) {
				yield return www;
			} else {
				//http://stackoverflow.com/questions/30527159/wait-for-www-or-timeout
				var endTime = Time.time + timeout;
				while (Time.time <= endTime && !www.isDone) yield return 0;
				wasTimeout = Time.time > endTime;
			}
			// The callback gets the WWW in both cases, even when it has not finished.
			callback(www, wasTimeout);
		}

		private Coroutine Execute(MonoBehaviour context, WWW www, Action<Web> callback = null) {
			// Resets state before the coroutine starts, so isDone, error and hash read as not done
			// and empty until this request completes. Overlapping requests on one Web share these
			// fields.
			_isDone = false;
			_query = null;

			_isTimeout = false;
			_error = null;
			_hash = null;

			return context.StartCoroutine(C_Wait(www, delegate(WWW result, bool isTimeout) {
				ExecuteCallback(result, isTimeout, callback);
			}));
		}

		/// <summary>
		/// Runs once the wait ends. It stores the query, takes the transport error, reads the text
		/// only on success, parses JSON, promotes the server "error" field, logs, disposes on
		/// failure, calls the callback and only then sets isDone.
		/// </summary>
		private void ExecuteCallback(WWW result, bool isTimeout, Action<Web> callback) {
			_query = result;

			_isTimeout = isTimeout;
			
			_error = result.error;
			var hasError = !string.IsNullOrEmpty(_error);

			// The text is not read after a timeout or a transport error, so text and hash stay
			// null in those cases.
			_text = isTimeout || hasError ? null : _query.text;
			_texture = null;

			_hash = string.IsNullOrEmpty(_text) ? null : Json.Hash.FromString(_text);

			// A transport error takes precedence, so the reply's "error" field is consulted only
			// when the transport succeeded and a Hash was parsed.
			if(string.IsNullOrEmpty(_error) && _hash != null) {
				_error = _hash.GetString(ERROR);
			}

			hasError = !string.IsNullOrEmpty(_error);
			var isOk = !isTimeout && !hasError;

			if (isTimeout && debugError) {
				Debug.LogError("Timeout on " + result.url);
			}

			if(hasError && debugError) {
				Debug.LogError("Error on " + result.url + ": " + _error);
			}

			// On failure the WWW is disposed right away. The texture getter's hasError and text
			// checks then keep it from being read.
			if(!isOk) {
				_query.Dispose();
			} else if(debugLog) {
				Debug.Log(_text);
			}

			// invoke callback on each web call, if not 'skipOnError' param
			if(!skipOnError || isOk) {
				CommonUtils.SafeInvoke(callback, this);
			}

			// Set after the callback, so code inside the callback still sees isDone as false.
			_isDone = true;
		}

		private string ComposeUri() {
			var uri = new StringBuilder(server + "/" + path, 255);
			if (_args.Count > 0) {
				String delimeter = "?";
				foreach(KeyValuePair<string, object> arg in _args) {
					uri.AppendFormat("{0}{1}={2}", delimeter, arg.Key, WWW.EscapeURL(Convert.ToString(arg.Value)));
					delimeter = "&";
				}
			}
			return uri.ToString();
		}

		/// <summary>
		/// Lookup order is memory cache, then disk file, then network. A downloaded result is
		/// written to both caches before completed is called.
		/// </summary>
		public void GetTexture(MonoBehaviour context, Action<Texture2D> completed) {
			if(debugLog) Debug.Log("GetTexture");
			string url = ComposeUri();
			CacheGet(context, url, delegate(Texture2D tex) {
				if(tex) {
					completed(tex);
				} else {
					Get(context, delegate(Web result) {
						// The texture is stored even when the download failed and it is null. A
						// later memory lookup then finds null, and the caller downloads again.
						CachePut(url, result.texture);
						completed(result.texture);
					});
				}
			});
		}

		private static string GetDirectory() {
			return System.IO.Path.Combine(Application.persistentDataPath, "textures");
		}

		/// <summary>
		/// Creates the textures folder on every call. The file name is the URL's GetStableHashCode
		/// value plus ".png".
		/// </summary>
		private static string GetFilePath(string url) {
			var dir = GetDirectory();
			System.IO.Directory.CreateDirectory(dir);

			var filename = url.GetStableHashCode() + ".png";
			return System.IO.Path.Combine(dir, filename);
		}

		private void CacheGet(MonoBehaviour context, string uri, Action<Texture2D> completed) {
			Texture2D t;
			if(_textureCache.TryGetValue(uri, out t)) {
				completed(t);
				return;
			}

			var filePath = GetFilePath(uri);
			if(!System.IO.File.Exists(filePath)) {
				completed(null);
				return;
			}

			var localurl = "file://" + filePath;

			var www = new WWW(localurl);

			context.StartCoroutine(C_Wait(www, delegate(WWW result, bool isTimeout) {
				if(!string.IsNullOrEmpty(result.error)) {
					Debug.LogError(result.error);
					completed(null);
				} else if(!result.isDone && isTimeout) {
					Debug.LogError("Timeout");
					completed(null);
				} else {
					completed(result.texture);
				}
				// Disposed after completed has already received the texture.
				result.Dispose();
			}));
		}

		private static void CachePut(string url, Texture2D tex) {
			var filePath = GetFilePath(url);
			_textureCache[url] = tex;

			if(tex != null) {
				// Writes the PNG plus a ".inf" file holding the DateTime ticks of the write.
				// Nothing in this class reads the ".inf" file.
				System.IO.File.WriteAllBytes(filePath, tex.EncodeToPNG());
				System.IO.File.WriteAllText(filePath + ".inf", DateTime.Now.Ticks.ToString());
			}
		}
	}

	#region Unity stuff

	/// <summary>
	/// Start runs StartJob at most once successfully. started becomes true only if StartJob returns
	/// true, so a start that returned false can be tried again.
	/// </summary>
	public abstract class AsyncJob : IAsyncJob {
		public bool started { get; private set; }

		public bool Start() {
			if(started) return false;//already started

			started = StartJob();
			return started;
		}

		public virtual bool StartJob() {
			return true;
		}

		public abstract bool done { get; }
	}

	public abstract class AsyncJob<T> : AsyncJob, IAsyncJob<T> {
		public abstract T result { get; }
	}

	/// <summary>
	/// Mutable holder through which a coroutine can hand back a value, since iterator methods
	/// cannot have out parameters.
	/// </summary>
	public class CoroutineResult<T> {
		public T resultValue;
	}

	/// <summary>
	/// Keeps a receiver list per event key. GetReceivers creates an empty list on first access, so
	/// RemoveReceiver and Invoke on an unknown event also add an entry.
	/// </summary>
	public class EventsMap<TEvent, TData> {
		private readonly Dictionary<TEvent, IList<Action<TData>>> _receivers = new Dictionary<TEvent, IList<Action<TData>>>();

		public void AddReceiver(TEvent e, Action<TData> receiver) {
			GetReceivers(e).Add(receiver);
		}

		public void RemoveReceiver(TEvent e, Action<TData> receiver) {
			GetReceivers(e).Remove(receiver);
		}

		protected IList<Action<TData>> GetReceivers(TEvent e) {
			IList<Action<TData>> r;
			if(!_receivers.TryGetValue(e, out r)) {
				r = new List<Action<TData>>();
				_receivers.Add(e, r);
			}

			return r;
		}

		public void Invoke(TEvent e, TData data) {
			GetReceivers(e).ForEach(a => a(data));
		}
	}

	[Serializable]
	public class EventDelegate : EventDelegateBase {
		[SerializeField]
		private UnityEngine.Object _target;
		[SerializeField]
		private string _eventName;

		public override object GetTarget() { return _target; }

		public override string GetMemberName() { return _eventName; }

		public static EventDelegate Create(UnityEngine.Object target, string eventName) {
			var instance = new EventDelegate();
			instance._target = target;
			instance._eventName = eventName;
			return instance;
		}
	}

	/// <summary>
	/// Binds a named event on a target by reflection. Initialize finds the EventInfo and its
	/// argument type and builds add/remove delegates on the target; events with an argument also
	/// get a converter.
	/// </summary>
	public abstract class EventDelegateBase : MemberDelegateBase {
		[NonSerialized]
		private System.Reflection.EventInfo _eventInfo;
		[NonSerialized]
		private bool _initialized;

		/// <summary>
		/// Для подписки без параметра - Action<Action>, с параметром - Action<Action<T>>
		/// </summary>
		[NonSerialized]
		private Delegate _adder;

		[NonSerialized]
		private Delegate _remover;

		private Type _argType;
		private EventDelegateConverter _converter;

		public abstract class EventDelegateConverter {
			public abstract void AddReceiver<T>(Action<T> action);
			public abstract void RemoveReceiver<T>(Action<T> action);
			public abstract void Clear();
		}

		 /// <summary>
		 /// Subscribes one handler to the real event no matter how many receivers exist. It
		 /// subscribes when the first receiver arrives and unsubscribes when the last leaves,
		 /// passing each TArg value converted to the receiver's T.
		 /// </summary>
		 public class EventDelegateConverter<TArg> : EventDelegateConverter {
			private readonly Action<Action<TArg>> _adder;
			private readonly Action<Action<TArg>> _remover;
			private readonly Dictionary<object, Action<TArg>> _convertedReceivers = new Dictionary<object, Action<TArg>>();
			private bool _subscribed;
		
			public EventDelegateConverter(Delegate adder, Delegate remover) {
				_adder = (Action<Action<TArg>>) adder;
				_remover = (Action<Action<TArg>>) remover;
			}

			public override void AddReceiver<T>(Action<T> action) {
				// Wrappers are keyed by the caller's delegate, so RemoveReceiver must be given the
				// same delegate that was added.
				_convertedReceivers.AddOrSet(action, a => action(ValueConverter<T>.Convert(a)));
				CheckSubcription();
			}

			public override void RemoveReceiver<T>(Action<T> action ) {
				_convertedReceivers.Remove(action);
				CheckSubcription();
			}

			public override void Clear() {
				_convertedReceivers.Clear();
				CheckSubcription();
			}

			/// <summary>
			/// Passed as a method group each time. Delegates with the same target and method
			/// compare equal, so _remover detaches the one _adder attached.
			/// </summary>
			private void ConverterReceiver(TArg arg) {
				_convertedReceivers.ForEach(p => p.Value(arg));
			}

			/// <summary>
			/// This is the only place the real event is touched, so the subscription follows
			/// whether the receiver map is empty or not.
			/// </summary>
			private void CheckSubcription() {
				if(!_subscribed && _convertedReceivers.Count > 0) {
					_adder(ConverterReceiver);
					_subscribed = true;
				} else if(_subscribed && _convertedReceivers.Count == 0) {
					_remover(ConverterReceiver);
					_subscribed = false;
				}
			}
		}

		public bool isInitialized {
			get { return _initialized; }
		}

		public bool hasArg {
			get { return _argType != null; }
		}

		public override System.Reflection.MemberInfo GetMemberInfo(Type type, string memberName) {
			return ReflectionUtils.FindEventInfo(type, memberName);
		}
		
		/// <summary>
		/// Yields nothing for events whose handler takes no parameter. For an int argument it
		/// yields Action&lt;Action&lt;int&gt;&gt;, EventDelegateConverter&lt;int&gt; and
		/// ValueConverter&lt;int&gt;.
		/// </summary>
		public override IEnumerable<Type> GetGenericRuntimeTypes() {
			var eventInfo = (System.Reflection.EventInfo)GetMemberInfo();
			var method = eventInfo.GetEventMethodInfo();
			var parameters = method.GetParameters();
			if(parameters.Length > 0) {
				var argType = parameters[0].ParameterType;
				yield return typeof(Action<>).MakeGenericType(typeof(Action<>).MakeGenericType(argType));
				yield return typeof(EventDelegateConverter<>).MakeGenericType(argType);
				yield return typeof(ValueConverter<>).MakeGenericType(argType);
			}
		}

		/// <summary>
		/// Clears the converter first so its handler is detached from the real event before the
		/// references are dropped.
		/// </summary>
		public void Clear() {
			_eventInfo = null;
			_adder = null;
			_remover = null;
			_argType = null;
			if(_converter != null) {
				_converter.Clear();
				_converter = null;
			}
		
			_initialized = false;
		}

		/// <summary>
		/// Calls Clear first, so initializing again drops the previous binding. Only handlers with
		/// zero or one parameter are accepted.
		/// </summary>
		private bool CheckInitialization(bool log) {
			Clear();

			object t;
			System.Reflection.EventInfo eventInfo;
			if(!TryGetMemberInfo(out eventInfo, out t, log)) {
				return false;
			}

			var method = eventInfo.GetEventMethodInfo();
			var args = method.GetParameters();

			if(args.Length > 1) {
				if(log) Debug.LogErrorFormat(t as UnityEngine.Object, "Event {0} in {1} has too many arguments ({2})", eventInfo.Name, eventInfo.DeclaringType.Name, args.Length);
				return false;
			}

			_argType = args.Length > 0 ? args[0].ParameterType : null;

			_eventInfo = eventInfo;
			return true;
		}

		public bool Initialize() { return Initialize(true); }

		public bool Initialize(bool log) {
			if(!CheckInitialization(log)) return false;

			var target = this.GetTarget();

			// CreateDelegate with throwOnBindFailure false returns null instead of throwing when
			// the event's handler type is not Action or Action<T>. An EventHandler event, for
			// example, fails here.
			if(!TryCreateAdder(_eventInfo, target, out _adder) || !TryCreateRemover(_eventInfo, target, out _remover)) {
				if(log) Debug.LogErrorFormat(target as UnityEngine.Object, "Event {0} in {1} has unsupported delegate type", _eventInfo.Name, _eventInfo.DeclaringType.Name);
				return false;
			}

			if(hasArg) {
				var converterType = typeof(EventDelegateConverter<>).MakeGenericType(_argType);
				// Activator passes _adder and _remover to the converter constructor, which casts
				// them to Action<Action<TArg>>.
				_converter = (EventDelegateConverter) Activator.CreateInstance(converterType, _adder, _remover);
			}

			_initialized = true;
			return true;
		}

		private bool TryCreateAdder(System.Reflection.EventInfo eventInfo, object target, out Delegate adderDelegate) {
			adderDelegate = null;

			var method = eventInfo.GetAddMethod();
			if(!hasArg) {
				adderDelegate = Delegate.CreateDelegate(typeof(Action<Action>), target, method, false);
			} else {
				var type = typeof (Action<>).MakeGenericType(typeof (Action<>).MakeGenericType(_argType));
				adderDelegate = Delegate.CreateDelegate (type, target, method, false);
			}

			return adderDelegate != null;
		}

		private bool TryCreateRemover(System.Reflection.EventInfo eventInfo, object target, out Delegate removerDelegate) {
			removerDelegate = null;

			var method = eventInfo.GetRemoveMethod();
			if(!hasArg) {
				removerDelegate = Delegate.CreateDelegate(typeof(Action<Action>), target, method, false);
			} else {
				var type = typeof (Action<>).MakeGenericType(typeof (Action<>).MakeGenericType(_argType));
				removerDelegate = Delegate.CreateDelegate (type, target, method, false);
			}

			return removerDelegate != null;
		}

		/// <summary>
		/// Needs a successful Initialize on a parameterless event; otherwise _adder is null or of
		/// another delegate type.
		/// </summary>
		public void AddReceiver(Action receiver) {
			((Action<Action>) _adder)(receiver);
		}

		public void RemoveReceiver(Action receiver) {
			((Action<Action>) _remover)(receiver);
		}

		/// <summary>
		/// Goes through the converter, which exists only when the event has an argument.
		/// </summary>
		public void AddReceiver<T>(Action<T> receiver) {
			_converter.AddReceiver(receiver);
		}

		public void RemoveReceiver<T>(Action<T> receiver) {
			_converter.RemoveReceiver(receiver);
		}
	}

	[Serializable]
	public class InstancePropertyDelegate : PropertyDelegateBase {
		[SerializeField]
		[SerializedType]
		private string _typeFullName;
		[SerializeField]
		private string _propertyName;

		/// <summary>
		/// Static cache of one found instance per type. Unity's overloaded == makes a destroyed
		/// cached component compare equal to null, so it is looked up again.
		/// </summary>
		private static readonly Dictionary<Type, Component> _instances = new Dictionary<Type, Component>();

		public override bool canCheckTargetInEditor {
			get { return false; }
		}

		public override string GetMemberName() {
			return _propertyName;
		}

		public override Type GetTargetType() {
			// Resolves the serialized type name to a Type.
			return Type.GetType(_typeFullName);
		}

		public override object GetTarget() {
			return GetInstance(GetTargetType());
		}

		private static Component GetInstance(Type type) {
			Component instance;
			if(!_instances.TryGetValue(type, out instance) || instance == null) {
				instance = (Component)UnityEngine.Object.FindObjectOfType(type);
				_instances.AddOrSet(type, instance);
			}

			return instance;
		}
	}

	public abstract class MemberDelegateBase {
		public virtual bool targetCanBeNull { get { return false; } }
		public abstract object GetTarget();
		public abstract string GetMemberName();

		public System.Reflection.MemberInfo GetMemberInfo() {
			var t = GetTargetType();
			var name = GetMemberName();
			return t == null || string.IsNullOrEmpty(name) ? null : GetMemberInfo(t, name);
		}
		public abstract IEnumerable<Type> GetGenericRuntimeTypes();
		public abstract System.Reflection.MemberInfo GetMemberInfo(Type type, string memberName);
		public virtual Type GetTargetType() { var t = GetTarget(); return t == null ? null : t.GetType(); }

		/// <summary>
		/// Checks in order: target (unless targetCanBeNull), type, member name, then lookup. Each
		/// failure returns false and logs only when log is true. The cast to T throws if the found
		/// member is of another kind.
		/// </summary>
		protected bool TryGetMemberInfo<T>(out T memberInfo, out object target, bool log) where T : System.Reflection.MemberInfo {
			memberInfo = null;
			target = GetTarget();

			if(ObjectUtils.IsNull(target) && !targetCanBeNull) {
				if(log) Debug.LogError("No target");
				return false;
			}

			Type type = GetTargetType();
			if(type == null) {
				if(log) Debug.LogError("Unknown type", target as UnityEngine.Object);
				return false;
			}

			var memberName = GetMemberName();
			if(string.IsNullOrEmpty(memberName)) {
				if(log) Debug.LogErrorFormat(target as UnityEngine.Object, "Empty member name in {0}", type.Name);
				return false;
			}

			memberInfo = (T) GetMemberInfo(type, memberName);
			if(memberInfo == null) {
				if(log) Debug.LogErrorFormat(target as UnityEngine.Object, "Can't find member with name {0} in {1}", memberName, type.Name);
				return false;
			}

			return true;
		}

		public static class ValueConverter<T> {
			
			/// <summary>
			/// Null becomes default(T), for example 0 for int. When CanConvert rejects the pair,
			/// Convert.ChangeType does the conversion, because unboxing a boxed value to a
			/// different value type throws.
			/// </summary>
			public static T Convert(object value) {
				if(value == null) return default(T);
				if(ReflectionUtils.CanConvert(value.GetType(), typeof(T))) {
					return (T) value;
				} else {
					// http://stackoverflow.com/questions/99180/why-is-it-problematic-to-unbox-to-a-different-value-type
					return (T) System.Convert.ChangeType(value, typeof(T));
				}
			}
		}

		private static Dictionary<int, System.Reflection.MemberInfo> _membersCache = new Dictionary<int, System.Reflection.MemberInfo>();
	}

	[Serializable]
	public class MessageDelegate : MessageDelegateBase {
		[SerializeField]
		private UnityEngine.Object _target;
		[SerializeField]
		private string _methodName;
		[SerializeField]
		private int _argsCount;

		[NonSerialized]
		private object _runtimeTarget;

		/// <summary>
		/// The runtime target wins. It is not serialized, so after deserialization only a
		/// UnityEngine.Object target survives.
		/// </summary>
		public override object GetTarget() { return _runtimeTarget ?? _target; }
		public override string GetMemberName() { return _methodName; }
		public override int GetArgsCount() { return _argsCount; }

		/// <summary>
		/// Shorthand for a delegate that declares zero arguments.
		/// </summary>
		public static MessageDelegate Create(object target, string method) {
			return Create(target, method, 0);
		}

		public static MessageDelegate Create(object target, string method, int argsCount) {
			var instance = new MessageDelegate();
			instance._runtimeTarget = target;
			instance._target = target as UnityEngine.Object;
			instance._methodName = method;
			instance._argsCount = argsCount;
			return instance;
		}
	}

	#endregion
}
