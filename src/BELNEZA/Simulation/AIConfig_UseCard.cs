/*
 * Carries a card play: the card ID from the command and a target position, while LoadCard,
 * CooldownSeconds and Team keep their defaults.
 */
using Newtonsoft.Json;

namespace BELNEZA.Simulation
{
    public class AIConfig_UseCard
    {
        public string CardId = string.Empty;
        public bool LoadCard;
        public float CooldownSeconds = 1000;
        public int Team = 1;
        public int PosX;
        public int PosY;

        public AIConfig_UseCard(UseCardAISystemCommand command, int posX, int posY)
        {
            CardId = command.CardId;
            PosX = posX;
            PosY = posY;
        }
    }
}
