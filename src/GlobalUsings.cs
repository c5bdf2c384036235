// Messages is a.Messages in every file, also in those that import Localization
// or neither namespace.
global using Messages = a.Messages;

namespace Localization
{
}
