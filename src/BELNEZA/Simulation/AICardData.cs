/*
 * A card for the AI: its id, cost and a byte card type.
 */
namespace BELNEZA.Simulation {
    public enum AICardType {
        Normal,
        Special
    }

    public class AICardModel {
        public string ID;
        public byte CardType;
        public int Cost;
    }

    public class AICardData {
        public AICardModel Model;
    }
}
