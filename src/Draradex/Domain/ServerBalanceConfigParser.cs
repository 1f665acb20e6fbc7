/*
 * Contracts for reading the server balance JSON: parsers and config actions take a JsonNode, and
 * holders register their configurer with the parse manager.
 */
using NiceJson;
using Draradex.BaseGame.Configuration;

namespace Draradex.Domain
{
    public interface ServerBalanceConfigParser
    {
        void Parse(JsonNode data, ServerBalanceConfigParseManager manager);
    }

    public interface ConfigAction
    {
        void Execute(JsonNode data);
    }

    public interface ConfigurerHolder
    {
        Configurer Configurer();
        void RegisterTo(ServerBalanceConfigParseManager manager);
    }
}
