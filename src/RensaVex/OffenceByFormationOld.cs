/*
 * Declares a class that has only an empty parameterless constructor.
 */
using UnityEngine;

namespace RensaVex
{
    public class OffenceByFormationOld
    {

        public OffenceByFormationOld()
        {
        }
    }
}
