/*
 * Keeps one lazily created shared object that holds a level string and a list of action strings,
 * both in public fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Extra.Acme {
    public class ActionList {
        public static ActionList Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActionList();
                }
                return _instance;
            }
            // Assigning Instance does nothing, so only the getter creates the object.
            private set { }
        }
        private static ActionList _instance = null;
        public string _numberlevel;
        public List<string> _listTrueAction = new List<string>();
    }
}
