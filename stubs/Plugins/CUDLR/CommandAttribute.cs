// Stand-in for CUDLR's CommandAttribute, the remote debug console's mark on a console command;
// the console itself is not here.
using System;

namespace CUDLR
{
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute
	{
	}
}
