/*
 * Stores one pending message plus a destination and a target object that callers set on this
 * agent. addMessage overwrites any earlier message and raises messageReceived, and the flag stays
 * up until clearMessage empties the message and lowers it, so a reader polls the flag, reads the
 * message and then clears it.
 */
using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/AI Core Modules/AI Signal Receiver")]
    public class AISignalReceiver : SilverBase
    {
        
        //Receives msgs from other AI (backup calls etc...)
        [Header("Receives msgs from other AI (backup calls etc...)")]
        public bool messageReceived = false;
        Vector3 destination; //assign this agent to follow, move to, etc
        private string message = "";
        GameObject objTarget;
        
        void Start()
        {
          
        }
        
        public string readMessage()
        {
            return message;
        }
        
        public Vector3 readDestination()
        {
            return destination;
        }
        
        public void addMessage(string message)
        {
            this.message = message;
            messageReceived = true;
        }
        
        public void setDestination(Vector3 d)
        {
            // No flag is raised for destination changes, so a reader cannot tell a newly set
            // destination from the default zero vector.
            destination = d;
        }
        
        public void setTarget(GameObject t)
        {
            objTarget = t;
        }
        
        public void clearMessage()
        {
            message = "";
            messageReceived = false;
        }
        
    }
}
