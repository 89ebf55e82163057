/*
 * Example component extending PPExampleBase; its constructor and its Start and OnDestory methods
 * are all empty.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace SelleDor.Unity.Example {
    public class PPIOSExample:PPExampleBase{
        public PPIOSExample() : base() {
        }
        
        void Start () {
        }
        
        void OnDestory () {
        }
    }

}
