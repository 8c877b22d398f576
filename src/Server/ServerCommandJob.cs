/*
 * Adapts a ServerCommand to AsyncJob: starting the job calls the command's start delegate, done
 * follows command.finished, and the result is the command itself.
 */
using Vellatix.Collections;

namespace Vellatix.Server {
	public class ServerCommandJob : AsyncJob<ServerCommand> {
		public readonly ServerCommand command;
		bool _finished;

		public ServerCommandJob(ServerCommand command) {
			this.command = command;
		}

		public override bool done {
			get { return command.finished; }
		}

		public override ServerCommand result {
			get { return command; }
		}

		public override bool StartJob() {
			command.start();
			return true;
		}
	}
}
