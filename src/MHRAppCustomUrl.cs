/*
 * Supplies ujrealderby as the only URL scheme AppCustomUrl recognises when parsing the launch URL.
 */
using UjShared;
using System.Collections.Generic;

// 我的撰写的URL scheme格式: ujrealderby://?invitingGlobalPlayerId=[送信者のglobalplayerId]&inviteMessage=[発信した招待文章]&appreqid=[AppRequestのid]
public class MHRAppCustomUrl : AppCustomUrl
{
    protected override List<string> GetAppSchemeList()
	{
		return new List<string>(){ "ujrealderby" };
    }
}
