/*
 * Base class for components read from JSON. Each one carries a composition order and a list of
 * behaviours, and can gather the player choices those behaviours report. Subclasses supply the
 * component id and their own Verify.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Artifacts.Normal;
using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts.Components
{
    [DataContract]
    public abstract class AbstractComponentBase : IRunnableComponent
    {

        [DataMember]
        [JsonProperty("composition_order")]
        public int CompositionOrder;

        [DataMember]
        [JsonProperty("behaviors")]
        public List<IBehaviour> Behaviours;

        public AbstractComponentBase()
        {
            Behaviours = new List<IBehaviour>();
        }

        /// <summary>
        /// Override in subclasses to declare the id of the IStructuralComponent.. (derive from <see cref="AbstractComponentBase"/> and implement <see cref="IStructuralComponent"/>
        /// </summary>
        /// <returns></returns>
        public abstract string GetComponentId();

        public List<IBehaviour> GetBehaviours()
        {
            // Returns the stored list itself, so a caller that adds or removes behaviours changes
            // this component.
            return Behaviours;
        }

        public int GetCompositionOrder()
        {
            return CompositionOrder;
        }

        /// <summary>
        /// Asks each behaviour in list order and keeps only non-empty answers; behaviours answering
        /// "A", null, "" and "B" give ["A", "B"].
        /// </summary>
        public List<string> GetBehaviourChoices()
        {
            List<string> choices = new List<string>();

            foreach (IBehaviour behaviour in Behaviours)
            {
                string choice = behaviour.GetPlayerChoice();

                if (!string.IsNullOrEmpty(choice))
                {
                    choices.Add(choice);
                }
            }

            return choices;
        }

        public abstract void Verify();
    }
}
