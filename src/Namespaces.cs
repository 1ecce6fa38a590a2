// Namespaces that using directives name but that hold nothing the code uses.
namespace SCore.Service
{
}

namespace SCore.Analytics
{
}

namespace SCore.Utils
{
}

namespace EllaNex.Game
{
}

namespace EllaNex.Analytics.Controller.Managers
{
}

namespace EllaNex.Social
{
}

namespace EllaNex.Social.View
{
}

namespace CoreGameWords.UI.Scene.PreGame
{
}
