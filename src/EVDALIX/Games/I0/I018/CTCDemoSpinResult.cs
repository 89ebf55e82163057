using UnityEngine;

namespace EVDALIX.Games.I0.I018
{
    /// <summary>
    /// Demo source of spin results: for each CTCDemoType the spin response (JSON) that the machine
    /// shows in place of the server's answer to a demo spin. The results are set in the scene.
    /// </summary>
    public class CTCDemoSpinResult : MonoBehaviour
    {
        [SerializeField] private string freeGame;
        [SerializeField] private string wheelGame;
        [SerializeField] private string pickGame;
        [SerializeField] private string[] pics = new string[4];
        [SerializeField] private string symbolA;
        [SerializeField] private string symbolK;
        [SerializeField] private string symbolQ;
        [SerializeField] private string symbolJ;
        [SerializeField] private string symbolT;
        [SerializeField] private string symbolN;

        public string FreeGameData() { return this.freeGame; }
        public string WheelGameData() { return this.wheelGame; }
        public string PickGameData() { return this.pickGame; }
        public string Pic1() { return this.pics[0]; }
        public string Pic2() { return this.pics[1]; }
        public string Pic3() { return this.pics[2]; }
        public string Pic4() { return this.pics[3]; }
        public string SymbolA() { return this.symbolA; }
        public string SymbolK() { return this.symbolK; }
        public string SymbolQ() { return this.symbolQ; }
        public string SymbolJ() { return this.symbolJ; }
        public string SymbolT() { return this.symbolT; }
        public string SymbolN() { return this.symbolN; }
    }
}
