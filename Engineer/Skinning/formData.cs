/*
 * Serializable container holding one untyped ArrayList, empty on creation.
 */
using System;
using System.Collections;

namespace Engineer.Skinning
{
    [Serializable]
    public class formData
    {
        public ArrayList ar = new ArrayList();
        public formData()
        {
        }
    }
}
