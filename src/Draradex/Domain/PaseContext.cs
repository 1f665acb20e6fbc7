/*
 * A node in the key tree built by BasicConfigParser.Context. Leaves carry a ConfigAction, inner
 * nodes carry children, and parsing descends one key per level.
 */
using NiceJson;
using System;
using System.Collections.Generic;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    [Serializable]
    public class PaseContext
    {
        public BasicConfigParser owner;
        public string key;
        public PaseContext parent;
        public ConfigAction config;
        public List<PaseContext> children;

        /// <summary>
        /// The Context factories never set parent, so for the trees they build this goes straight
        /// to Parse.
        /// </summary>
        public void ExecuteOn(JsonNode data)
        {
            if (parent != null)
            {
                parent.ExecuteOn(data);
            }
            else
            {
                Parse(data);
            }
        }

        protected void Parse(JsonNode data)
        {
            if (config != null)
            {
                owner.TryParse(data, key, config.Execute);
            }
            else
            {
                // Each child looks up this node's key again through TryParse, so a missing key
                // logs one error per child.
                foreach (var child in children)
                {
                    owner.TryParse(data, key, child.Parse);
                }
            }
        }
    }
}
