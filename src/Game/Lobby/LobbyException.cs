/*
 * Lobby error whose message is built from its number: number 1 formats the first two arguments and
 * needs at least two, and any other number yields an empty message.
 */
namespace Game.Lobby
{
	using Core.Common;

	public class LobbyException : ExceptionBase
	{		
		public LobbyException(int no, params object[] args) : base(no, args)
		{		
		}
		
		override protected string ToMessage(int no, params object[] args)
		{
			string message = string.Empty;
			switch(no)
			{
            case 1:
                message = string.Format("not enter main lobby, args[0]:{0}, args[1]:{1}",
				                              args[0],
                                              args[1]);
				break;
			}
			
			return message;
		}
	}
}
