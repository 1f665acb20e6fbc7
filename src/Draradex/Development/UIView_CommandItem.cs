/*
 * UI pieces for a list of development commands. A group shows its name and builds one child per
 * added command by instantiating the command prefab under its own transform. Each command shows
 * its label and runs its stored action when Execute is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Draradex.Development
{
    public class DevelopmentCommand : MonoBehaviour
    {
        public Text commandNameText;
        System.Action commandAction;

        internal void Init(string commandName, System.Action commandAction)
        {
            this.commandNameText.text = commandName;
            this.commandAction = commandAction;
        }


        public void Execute()
        {
            // Init must run first, because until then the action is null.
            commandAction();
        }

    }

    public class DevelopmentGroup : MonoBehaviour
    {
        public DevelopmentCommand commandPrefab;
        public Text gourpNameText;

        public void Init(string groupName)
        {
            gourpNameText.text = groupName;
        }

        public void AddCommand(string name, System.Action command)
        {
            var cmd = Instantiate(commandPrefab,transform,false);
            cmd.Init(name, command);


        }


    }
}
