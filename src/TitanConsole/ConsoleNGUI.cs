/*
 * Connects the console to an NGUI text list and input field. Submitted text is sent to the server,
 * evaluated locally and added to history; output lines are appended to the list; Up and Down
 * arrows fill the field from history.
 */
using UnityEngine;

namespace TitanConsole
{
    public class ConsoleNGUI : MonoBehaviour
    {

        public UITextList textList;
        public UIInput input;
        bool clearOnSubmit = true;


        void Awake()
        {
            // Subscribing here means every line printed after this object wakes shows up in the
            // list.
            Console.OnOutput += OnOutput;
            EventDelegate.Add(input.onChange, OnChange);
        }

        void OnOutput(string line)
        {
            textList.Add(line);
        }

        public void OnInput()
        {
            string text = input.value;

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Each submission goes to the server before local evaluation, whether or not a local
            // command matches.
            SendCommend2Server(text);
            Console.Eval(text);
            // Recorded after Eval, which also resets the history cursor for the next arrow press.
            Console.AddHistory(text);
            
            if (clearOnSubmit)
            {
                input.value = string.Empty;
            }
        }

        void SendCommend2Server(string cmd)
        {
            TcpNet.FlashRequestWithStr send = new TcpNet.FlashRequestWithStr(Game.Net.NetCmd.NetSendCmd.CMD_STRCMD);
            send.writeString(cmd);
            Game.Core.TcpNet.NetAgent.Instance.Send(send.getPacketData());
        }

        void Update()
        {
            // Arrow keys browse history only while an input field has focus.
            if (UICamera.inputHasFocus && Input.GetKeyDown(KeyCode.UpArrow))
            {
                input.value = Console.GetPreviousHistory();
            }
            if (UICamera.inputHasFocus && Input.GetKeyDown(KeyCode.DownArrow))
            {
                input.value = Console.GetNextHistory();
            }
        }

        void OnEnable()
        {
            // Each time the console is shown, it starts with an empty field and history browsing
            // starts over.
            input.value = string.Empty;
            Console.resetHistoryPosition();
        }

        void OnChange()
        {
        }
    }
}
