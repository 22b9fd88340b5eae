/*
 * A MonoBehaviour that calls OnInitialize on each listed enum asset that implements
 * IEnumInitializable and skips the rest. With initializeOnAwake set it does this in Awake, and
 * DefaultExecutionOrder(-10000) makes that Awake run ahead of scripts with a higher order.
 * Otherwise InitializeEnums has to be called explicitly.
 */
using System;

namespace Pelsara.Framework.Enums
{
    using UnityEngine;
    
    [DefaultExecutionOrder(-10000)]
    public class EnumInitializer : MonoBehaviour
    {
        [SerializeField] private Enum[] enumsToInitialize;
        [SerializeField] private bool initializeAllEnums = true;
        [SerializeField] private bool initializeOnAwake;

        private bool hasInitializedAllEnums;

        private void Awake()
        {
            if (initializeOnAwake)
            {
                InitializeEnums();
            }
        }

        public void InitializeEnums()
        {
            for (int i = 0; i < enumsToInitialize.Length; i++)
            {
                Debug.Log("Initializing enum "+enumsToInitialize[i].name);
                var initializable = enumsToInitialize[i] as IEnumInitializable;
                if(initializable == null)
                    continue;
                initializable.OnInitialize();
                    
            }
        }
    }
}
