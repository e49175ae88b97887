// Game server stand-in (the real server is not rebuilt): the web frontend (/entry/service.php?k=..&p=..) and the patch host.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Game.Core.Util;
using Game.Core.Web;
using Game.Login;
using Game.Web;
using LitJson;

namespace GameServer
{
    public partial class Web
    {
        // ScenePrelogin's PROTOCOL_* (internal to the client): maintenance 12/13, app version 14/15, patch info 16/17.
        const int MAINTENANCE_REQ = 12, MAINTENANCE_REP = 13, APP_REQ = 14, APP_REP = 15, PATCH_REQ = 16, PATCH_REP = 17;
        public const string PATCH_PATH = "/patch";

        readonly HttpListener _listener = new HttpListener();
        readonly Server _server;
        readonly GameState _game;
        readonly HashSet<string> _tokens = new HashSet<string>();
        /// <summary>Handlers by k; each takes the p text and gives the JSON reply.</summary>
        public readonly Dictionary<int, Func<string, JsonData>> Handlers = new Dictionary<int, Func<string, JsonData>>();

        public Web(Server server, int port)
        {
            _server = server;
            _game = server.Game;
            Handlers[PATCH_REQ] = PatchInfo;
            Handlers[MAINTENANCE_REQ] = Maintenance;
            Handlers[APP_REQ] = AppVersion;
            Handlers[FrontendLoginDefine.GET_TOKEN_REQ] = FrontendToken;
            Handlers[FrontendLoginDefine.LOGIN_REQ] = FrontendRegister;
            Handlers[LoginDefineSend.LOGIN_TYPE_GID] = GidLogin;
            RegisterProfile();
            RegisterPlatform();
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string Url { get { return "http://127.0.0.1:" + _server.WebPort; } }

        public void Stop() { _listener.Close(); }

        void Listen()
        {
            try
            {
                while (true) Answer(_listener.GetContext());
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        void Answer(HttpListenerContext ctx)
        {
            int status = 404;
            string body = "not found";
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                var query = Query(ctx.Request.RawUrl);
                int k;
                Func<string, JsonData> handler;
                if (path == "/entry/service.php" && query.ContainsKey("k") && int.TryParse(query["k"], out k) && Handlers.TryGetValue(k, out handler))
                {
                    string p = query.ContainsKey("p") ? query["p"] : string.Empty;
                    lock (_game) body = handler(p).ToJson();
                    status = 200;
                }
                else if (Pages.ContainsKey(path))
                {
                    lock (_game) body = Pages[path](query);
                    status = 200;
                }
                else if (path.StartsWith(PATCH_PATH))
                {
                    status = 200;
                    body = "ok";
                }
                Server.Log("web {0} -> {1} {2}", ctx.Request.RawUrl, status, body);
            }
            catch (Exception e)
            {
                status = 500;
                body = e.Message;
                Server.Log("web {0} -> {1}", ctx.Request.RawUrl, e);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>The client escapes its URL with Uri.EscapeUriString: undo that alone ('+' stays '+').</summary>
        static Dictionary<string, string> Query(string rawUrl)
        {
            var query = new Dictionary<string, string>();
            int q = rawUrl.IndexOf('?');
            if (q < 0) return query;
            foreach (string pair in rawUrl.Substring(q + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return query;
        }

        static string Get(JsonData p, string key)
        {
            return p.ContainsKey(key) && p[key] != null ? p[key].ToString() : string.Empty;
        }

        static string Random(int bytes) { return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant(); }

        static JsonData Reply(int replyId)
        {
            var reply = new JsonData();
            reply["replyID"] = replyId;
            return reply;
        }

        static JsonData Reply(int replyId, string ack)
        {
            JsonData reply = Reply(replyId);
            reply[WebAckDefine.ACK] = ack;
            return reply;
        }

        /// <summary>k=16 -> 17: the patch host and the frontend host are this server.</summary>
        JsonData PatchInfo(string p)
        {
            JsonData reply = Reply(PATCH_REP);
            reply["host"] = "127.0.0.1";
            reply["port"] = _server.WebPort;
            reply["frontend_host"] = "127.0.0.1";
            reply["frontend_port"] = _server.WebPort;
            return reply;
        }

        /// <summary>k=12 -> 13: ack 1 and the message while the server is set to maintenance.</summary>
        JsonData Maintenance(string p)
        {
            JsonData reply = Reply(MAINTENANCE_REP);
            reply["ack"] = _server.MaintenanceMessage != null ? 1 : 0;
            reply["msg"] = _server.MaintenanceMessage ?? string.Empty;
            return reply;
        }

        /// <summary>k=14 -> 15: ack 0 refuses a client older than the server's minimum version.</summary>
        JsonData AppVersion(string p)
        {
            JsonData reply = Reply(APP_REP);
            reply["ack"] = VersionOk(Get(JsonMapper.ToObject(p), "1")) ? 1 : 0;
            return reply;
        }

        /// <summary>The log-ins' gate: the refusal while the server is in maintenance or to a client under the minimum version, else null.</summary>
        JsonData Refusal(int replyId, string version)
        {
            if (_server.MaintenanceMessage != null) return Reply(replyId, WebAckDefine.ACK_MAINTEN);
            return VersionOk(version) ? null : Reply(replyId, WebAckDefine.ACK_UPDATAE);
        }

        bool VersionOk(string version)
        {
            Version have, need;
            if (_server.MinVersion == null) return true;
            if (Version.TryParse(version, out have) && Version.TryParse(_server.MinVersion, out need)) return have >= need;
            return version == _server.MinVersion;
        }

        /// <summary>send_token (p "0") -> the session key the frontend log-in must bring.</summary>
        JsonData FrontendToken(string p)
        {
            string token = Random(16);
            _tokens.Add(token);
            JsonData reply = Reply(FrontendLoginDefine.GET_TOKEN_REP);
            reply["qpKey"] = token;
            return reply;
        }

        /// <summary>frontend {token, languagelocale, mobile, game_client_version} -> a new trial (guest) account.</summary>
        JsonData FrontendRegister(string p)
        {
            JsonData req = JsonMapper.ToObject(p);
            JsonData refused = Refusal(FrontendLoginDefine.LOGIN_REP, Get(req, "game_client_version"));
            if (refused != null) return refused;
            if (!_tokens.Remove(Get(req, "token")))
                return Reply(FrontendLoginDefine.LOGIN_REP, WebAckDefine.ACK_ENCRYPT_ERR);
            Account acc = _game.AddAccount("G" + Random(5), Random(4));
            acc.Locale = Get(req, "languagelocale");
            JsonData reply = Reply(FrontendLoginDefine.LOGIN_REP, WebAckDefine.ACK_OK);
            reply["nAccount"] = acc.AccountNo;
            reply["szGID"] = acc.Gid;
            reply[ServerWebInfo.INFO_PWD] = acc.Password;
            reply[ServerWebInfo.INFO_GCM_PROJECT_ID] = string.Empty;
            reply[ServerWebInfo.INFO_LANGUAGE_LOCALE] = acc.Locale;
            reply[ServerWebInfo.INFO_PATCH_URL] = Url + PATCH_PATH;
            return reply;
        }

        /// <summary>GID log-in {"0" gid, "1" language, "2" device, "3" version, "4" password, "5" md5(gid + password)}
        /// -> the game server's address and a fresh authcode.</summary>
        JsonData GidLogin(string p)
        {
            JsonData req = JsonMapper.ToObject(p);
            JsonData refused = Refusal(LoginDefineRecvd.LOGIN_TYPE_GID, Get(req, "3"));
            if (refused != null) return refused;
            Account acc = _game.FindAccount(Get(req, "0")) ?? RegisterNamed(req);
            if (acc == null || MD5Hash.Compute(acc.Gid + acc.Password) != Get(req, "5"))
                return Reply(LoginDefineRecvd.LOGIN_TYPE_GID, WebAckDefine.ACK_ENCRYPT_ERR);
            acc.Authcode = Random(16);
            _game.LeaveClosedSeats(acc);
            JsonData reply = Reply(LoginDefineRecvd.LOGIN_TYPE_GID, WebAckDefine.ACK_OK);
            reply["szWebLoginUID"] = acc.Gid;
            reply[ServerWebInfo.INFO_AUTHCODE] = acc.Authcode;
            reply["data"] = "127.0.0.1";
            reply["data2"] = _server.TcpPort;
            reply[ServerWebInfo.INFO_PWD] = acc.Password;
            reply[ServerWebInfo.INFO_GCM_PROJECT_ID] = string.Empty;
            reply["llAccount"] = acc.AccountNo;
            reply[ServerWebInfo.INFO_LANGUAGE_LOCALE] = Get(req, "1");
            return reply;
        }
    }
}
