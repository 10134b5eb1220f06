/*
 * Fills this object with a child template chosen by the runtime type of its NguiItemDataContext's
 * Context. Start reads the context's short class name and looks it up in the Templates array. When
 * a template is found, Start instantiates it under this transform. When the context component is
 * missing, Start only logs. When no template matches, it also destroys the GameObject.
 */
using System;
using UnityEngine;

public class MultiTemplateContainer : MonoBehaviour {

    public MultiTemplateContainerPair[] Templates;

    [Serializable]
    public class MultiTemplateContainerPair {
        public string ContextClassName;
        public GameObject Template;
    }

    public void Start() {
        NguiItemDataContext context = GetComponent<NguiItemDataContext>();
        if( context == null ) {
            Debug.Log( string.Format( "NguiItemDataContext not found in '{0}'", name ) );
            return;
        }
        // Type.Name is the short class name without namespace, so entries in ContextClassName must
        // hold that form.
        string contextClassName = context.Context.GetType().Name;
        GameObject template = FindTemplateForContext( contextClassName );
        if( template == null ) {
            Debug.Log( string.Format( "Template for context '{0}' not found in '{1}'", contextClassName, name ) );
            // The context came from GetComponent on this same object, so this destroys the
            // container itself.
            Destroy( context.gameObject );
            return;
        }

        GameObject templateObject = Instantiate( template );
        // Parenting, then forcing unit scale, keeps the copy at template size regardless of this
        // container's scale.
        templateObject.transform.parent = transform;
        templateObject.transform.localScale = Vector3.one;
        templateObject.transform.localPosition = Vector3.one;
    }

    private GameObject FindTemplateForContext( string contextClassName ) {
        foreach( var templatePair in Templates ) {
            // Ordinal comparison is exact and case-sensitive. The first pair in array order wins
            // if several share a name.
            if( string.CompareOrdinal( templatePair.ContextClassName, contextClassName ) == 0 ) {
                return templatePair.Template;
            }
        }
        return null;
    }
}
