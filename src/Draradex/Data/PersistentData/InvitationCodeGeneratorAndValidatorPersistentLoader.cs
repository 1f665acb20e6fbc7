/*
 * Moves invitation code state between StateManager's global config and the
 * InvitationCodeGeneratorAndValidator found through the service locator. Load copies the used
 * codes and the last generated code into the validator. Save writes both back, turning the used
 * codes into an array.
 */
using System.Linq;
using UnityEngine;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex.Data.PersistentData
{
    public class InvitationCodeGeneratorAndValidatorPersistentLoader : PersistentDataLoader
    {
        public void Load()
        {
            var usedCodes = StateManager.Instance.GlobalConfig().usedInvitationCodes;
            var lastGeneratedCode = StateManager.Instance.GlobalConfig().lastGeneratedInvitationCode;

            // A null used-code array is skipped, so the validator keeps its current set. The last
            // generated code is passed on in every case.
            if (usedCodes != null)
            {
                InviationValidator().SetUsedCodes(usedCodes);
            }

            InviationValidator().SetLastGeneratedCode(lastGeneratedCode);

        }

        public void Save()
        {
            StateManager.Instance.GlobalConfig().usedInvitationCodes = InviationValidator().UsedCodes().ToArray();
            StateManager.Instance.GlobalConfig().lastGeneratedInvitationCode = InviationValidator().LastGeneratedCode();
        }

        private InvitationCodeGeneratorAndValidator InviationValidator()
        {
            return ServiceLocator.Find<InvitationCodeGeneratorAndValidator>();
        }
    }

}
