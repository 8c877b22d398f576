/*
 * Serializable pair of strings naming a type and one of its members.
 */
using System;
using UnityEngine;

namespace Vellatix {

    [Serializable]
    public class TypeMemberData {
        public string typeName;
        public string memberName;
    }

}
