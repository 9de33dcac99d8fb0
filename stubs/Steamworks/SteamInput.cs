// Stand-in for Steamworks.NET (not the real library): SteamInput, InputHandle_t, ESteamInputType.
// No controller is connected through Steam Input here.
namespace Steamworks
{
    public struct InputHandle_t
    {
        public ulong m_InputHandle;
    }

    public enum ESteamInputType
    {
        k_ESteamInputType_Unknown = 0,
        k_ESteamInputType_SteamController = 1,
        k_ESteamInputType_XBox360Controller = 2,
        k_ESteamInputType_XBoxOneController = 3,
        k_ESteamInputType_GenericGamepad = 4,
        k_ESteamInputType_PS4Controller = 5,
        k_ESteamInputType_AppleMFiController = 6,
        k_ESteamInputType_AndroidController = 7,
        k_ESteamInputType_SwitchJoyConPair = 8,
        k_ESteamInputType_SwitchJoyConSingle = 9,
        k_ESteamInputType_SwitchProController = 10,
        k_ESteamInputType_MobileTouch = 11,
        k_ESteamInputType_PS3Controller = 12,
        k_ESteamInputType_PS5Controller = 13,
        k_ESteamInputType_SteamDeckController = 14,
        k_ESteamInputType_Count = 15,
        k_ESteamInputType_MaximumPotentialType = 255,
    }

    public static class SteamInput
    {
        public static void RunFrame()
        {
        }

        /// <summary>Fills handlesOut with the connected controllers and returns their number: none here.</summary>
        public static int GetConnectedControllers(InputHandle_t[] handlesOut)
        {
            return 0;
        }

        public static ESteamInputType GetInputTypeForHandle(InputHandle_t inputHandle)
        {
            return ESteamInputType.k_ESteamInputType_Unknown;
        }
    }
}
