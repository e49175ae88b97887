/*
 * Configuration error whose message comes from a numeric code: code 1 wraps an asset error text,
 * and any other code gives an empty message.
 */
using System;
using Game.Core.Common;

namespace Game.Core.Conf {
	public sealed class ConfigException : ExceptionBase {
		public ConfigException(int no, params object[] args) : base(no, args) {
		}

		protected override string ToMessage(int no, params object[] args) {
			switch (no) {
			case 1: {
					return String.Format("Internal asset error: {0}", args[0]);
				}
			}

			return String.Empty;
		}
	}
}
