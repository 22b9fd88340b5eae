using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Core.Validation
{
    /// <summary>
    /// Messages left by inspector validation, shown on the object; "messages += text" adds one.
    /// </summary>
    [Serializable]
    public class ValidationMessages
    {
        [SerializeField]
        private List<string> messages = new List<string>();

        public static ValidationMessages operator +(ValidationMessages validationMessages, string message)
        {
            if (validationMessages == null)
            {
                validationMessages = new ValidationMessages();
            }

            validationMessages.messages.Add(message);
            return validationMessages;
        }
    }
}
