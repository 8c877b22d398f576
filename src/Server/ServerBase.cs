/*
 * MonoBehaviour base for a server transport that runs commands through configured middleware.
 * CreateCommand builds a ServerCommand whose start delegate launches a coroutine on this object.
 * That coroutine runs the pre-processors in priority order, hands the command to the subclass's
 * StartCommand unless a pre-processor failed, and waits for FinishCommand or a timeout. It then
 * runs the post-processors and the command's callbacks. Subclasses report readiness with OnInit
 * and state changes with OnStateChanged. Commands in flight are listed in executedCommands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Server {
	public abstract class ServerBase : MonoBehaviour, IDebuggable {
		public static event Action inited;
		public static event Action stateChanged;

		public DebugSettings debugSettings;

		/// <summary>
		/// A middleware enabled for both phases is one clone placed in both lists.
		/// </summary>
		readonly List<ServerMiddleware> _preProcessors = new List<ServerMiddleware>();
		readonly List<ServerMiddleware> _postProcessors = new List<ServerMiddleware>();
		readonly List<ServerCommand> _executedCommands = new List<ServerCommand>();

		public bool isInited { get; private set; }

		DebugSettings IDebuggable.debugSettings {
			get { return debugSettings; }
		}

		public IEnumerable<ServerCommand> executedCommands {
			get { return _executedCommands.AsReadOnly(); }
		}

		#region Mono

		// -------------------- AWAKE --------------------
		void Awake() {
			// Middleware is built before the subclass Init runs, so Init may already rely on it.
			InitMiddlewares();
			Init();
		}

		#endregion

		#region Init

		// -------------------- INIT_MIDDLEWARES --------------------
		void InitMiddlewares() {
			// Only enabled entries with at least one phase selected get an instance.
			var infos = DB.GetItems<ServerMiddlewareInfo>().Where(i => i.enabled && (i.preProcess || i.postProcess));
			foreach (ServerMiddlewareInfo info in infos) {
				DBItem supportedImplementationOrSelf = info.GetSupportedImplementationOrSelf();
				ServerMiddleware serverMiddleware = DBUtils.LoadPrefab<ServerMiddleware>(supportedImplementationOrSelf);
				// Each entry gets its own clone of the loaded prefab, named after the entry and
				// reset against this object's transform.
				ServerMiddleware serverMiddlewareClone = serverMiddleware.Clone();
				serverMiddlewareClone.name = info.name;
				serverMiddlewareClone.transform.ResetPRS(transform);

				if (info.preProcess) {
					_preProcessors.Add(serverMiddlewareClone);
				}

				if (info.postProcess) {
					_postProcessors.Add(serverMiddlewareClone);
				}
			}
			// Each list is ordered by the priority of its own phase, so one middleware can hold
			// different places in the two lists.
			_preProcessors.Sort(m => m.GetDBItem<ServerMiddlewareInfo>().preProcessPriority);
			_postProcessors.Sort(m => m.GetDBItem<ServerMiddlewareInfo>().postProcessPriority);
		}

		// -------------------- INIT --------------------
		protected virtual void Init() {

		}

		// -------------------- ON_INIT --------------------
		protected void OnInit() {
			// isInited is per instance, while the inited event is static and shared by all
			// servers.
			if (isInited) return;
			isInited = true;

			CommonUtils.SafeInvoke(inited);
		}

		#endregion

		#region Public methods

		// -------------------- CREATE_COMMAND --------------------
		public virtual ServerCommand CreateCommand(string commandName) {
			ServerCommand command = new ServerCommand {
				commandName = commandName,
				done = false,
				timeout = false,
				hasError = false,
			};
			// Creating a command does not run it; each call to start begins a new run as a
			// coroutine on this object.
			command.start = () => StartCoroutine(C_ExecuteCommand(command));
			InitCommand(command);
			return command;
		}

		// -------------------- INIT_COMMAND --------------------
		protected virtual void InitCommand(ServerCommand command) {

		}

		#endregion

		#region Execute command

		// -------------------- C_EXECUTE_COMMAND --------------------
		IEnumerator C_ExecuteCommand(ServerCommand command) {
			_executedCommands.Add(command);

			// Pre-processors run first; if any of them fails the transport step is skipped, but
			// post-processors and callbacks still run.
			yield return StartCoroutine(C_CheckPreProcessors(command));

			if (!command.hasError) {
				if (debugSettings.log) {
					DebuggableUtils.Log(this, string.Format("Start command {0}\n{1}\n{2}", command.commandName, command.data, command.options));
				}

				command.transportStartedAt = DateTime.UtcNow;
				StartCommand(command);

				yield return StartCoroutine(C_WaitCommand(command));
			}

			yield return StartCoroutine(C_CheckPostProcessors(command));

			_executedCommands.Remove(command);

			// finished is set before the callbacks, so a callback, or a job polling the command,
			// already sees it as complete.
			command.finished = true;
			CommonUtils.SafeInvoke(command.callback);
			CommonUtils.SafeInvoke(command.argumentedCallback, command);
		}

		// -------------------- C_CHECK_PRE_PROCESSORS --------------------
		IEnumerator C_CheckPreProcessors(ServerCommand command) {
			foreach (ServerMiddleware middleware in _preProcessors) {
				// Once the command has an error, middleware marked skipOnError is passed over,
				// while the rest still run.
				if (command.hasError && middleware.skipOnError) continue;

				bool wait = true;
				bool error = false;
				// The middleware must call back exactly to end the wait; a false result marks the
				// command as failed. A callback made at once ends the wait without losing a frame.
				middleware.PreProcess(command, r => { wait = false; error = !r; });

				while (wait) yield return 0;

				if (error) {
					DebuggableUtils.LogError(this, "Error in pre process: " + middleware.name, middleware);
					command.hasError = true;
				}
			}
		}

		// -------------------- START_COMMAND --------------------
		public abstract void StartCommand(ServerCommand command);

		// -------------------- FINISH_COMMAND --------------------
		protected void FinishCommand(ServerCommand command, IDictionary<string, object> result) {
			// Setting done is what ends the polling in C_WaitCommand.
			command.transportFinishedAt = DateTime.UtcNow;
			command.result = result;
			command.done = true;

			if (debugSettings.log) {
				DebuggableUtils.Log(this, string.Format("Finish command {0}\n{1}\n{2}", command.commandName, command.result, command.options));
			}
		}

		// -------------------- C_WAIT_COMMAND --------------------
		IEnumerator C_WaitCommand(ServerCommand command) {
			// maxTime is in real seconds, unaffected by time scale; e.g. maxTime 5 at realtime 100
			// times out at 105. A zero or negative maxTime waits with no limit.
			if (command.maxTime > 0) {
				float endTime = command.maxTime + Time.realtimeSinceStartup;
				while (!command.done && !command.timeout) {
					command.timeout = Time.realtimeSinceStartup >= endTime;
					yield return 0;
				}
				if (command.timeout) {
					DebuggableUtils.LogWarning(this, "Command timeout: " + command.commandName);
				}
			} else {
				while (!command.done) yield return 0;
			}
		}

		// -------------------- C_CHECK_POST_PROCESSORS --------------------
		IEnumerator C_CheckPostProcessors(ServerCommand command) {
			foreach (ServerMiddleware middleware in _postProcessors) {
				if (command.hasError && middleware.skipOnError) continue;
				// A timed-out command skips middleware marked skipOnTimeout, with hasError left
				// unchanged by the timeout itself.
				if (command.timeout && middleware.skipOnTimeout) continue;

				bool wait = true;
				bool error = false;
				middleware.PostProcess(command, r => { wait = false; error = !r; });

				while (wait) yield return 0;

				if (error) {
					DebuggableUtils.LogError(this, "Error in post process: " + middleware.name, middleware);
					command.hasError = true;
				}
			}
		}

		#endregion

		#region Utils

		// -------------------- ON_STATE_CHANGED --------------------
		protected void OnStateChanged() {
			CommonUtils.SafeInvoke(stateChanged);
		}

		#endregion
	}

	/// <summary>
	/// State of one server request, shared by the transport, the middleware and the caller through
	/// its flags and callbacks.
	/// </summary>
	public class ServerCommand {
		/// <summary>
		/// A fresh random GUID for each command instance.
		/// </summary>
		public readonly string guid = Guid.NewGuid().ToString();

		public string commandName;

		public IDictionary<string, object> options;
		public IDictionary<string, object> data;

		/// <summary>
		/// Seconds to wait for the transport; zero or less means no timeout.
		/// </summary>
		public float maxTime;

		public Action callback;
		public Action<ServerCommand> argumentedCallback;
		/// <summary>
		/// Set by CreateCommand to start execution on the server that created the command.
		/// </summary>
		public Func<Coroutine> start;

		/// <summary>
		/// done means the transport answered, timeout means the wait ran out, and finished means
		/// the whole run, including the post-processors, has ended.
		/// </summary>
		public bool done;
		public bool timeout;
		public bool finished;

		public IDictionary<string, object> result;
		public bool hasError;

		/// <summary>
		/// UTC times when the command was handed to the transport and when its answer came back.
		/// </summary>
		public DateTime transportStartedAt;
		public DateTime transportFinishedAt;
	}
}
