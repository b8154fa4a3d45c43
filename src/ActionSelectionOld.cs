/*
 * Lets a component call a chosen public method on one of the MonoBehaviours attached to a target
 * GameObject, with at most one argument taken from typed fields. Start fills the component list,
 * then the method list for the type named by targetScript, then the argument array, and that order
 * matters because each step reads what the one before stored. scriptSelection indexes comp and
 * methodSelection indexes methodInfo, and the name arrays returned for display line up with those
 * lists. InvokeMethod calls the selected method through reflection on the selected component with
 * the prepared arguments.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;


public class ActionSelectionOld : MonoBehaviour {

    public GameObject targetGo;
    public string targetScript = string.Empty;
    public string targetMethod = string.Empty;

    List<MethodInfo> methodInfo = new List<MethodInfo>();
    public object targetParameter;
    /// <summary>
    /// Starts as an empty array, which is what a method without parameters is invoked with; only
    /// SetMethodParameters replaces it.
    /// </summary>
    object[] parameters = new object[0];
    public object[] Parameters { get { return parameters; } }

    /// <summary>
    /// Index into comp, which is in the same order as the names returned by
    /// GetTargetComponentNames.
    /// </summary>
    public int scriptSelection;
    public int methodSelection;

    /// <summary>
    /// Filled only by GetTargetComponentNames and read by InvokeMethod, so that method must have
    /// run with a target set before invoking.
    /// </summary>
    MonoBehaviour[] comp;

    public Object objField;
    public int intField;
    public float floatField;
    public string textField;
    /// <summary>
    /// Chooses which typed field SetMethodParameters wraps; UnityObject and Script both wrap
    /// objField.
    /// </summary>
    public ParameterType inputParameter;

    /// <summary>
    /// States of a small scanner that keeps only the characters between the first '(' and the next
    /// ')' in a component's string form.
    /// </summary>
    enum SeqState
    {
        Start,
        Active,
        End
    }

    void Start()
    {
        GetTargetComponentNames();
        GetTargetMethodNames();
        SetMethodParameters(inputParameter);
    }

    public string[] GetTargetComponentNames()
    {
        if (targetGo)
        {
            comp = targetGo.GetComponents<MonoBehaviour>();

            string[] r = new string[comp.Length];

            char c_Start = '('; //component names are in format MonoBehaviour(componentname)
            char c_End = ')';
            SeqState seq = SeqState.Start;

            // Example: a component printed as "Player (Rotator)" yields "Rotator"; a string with
            // no '(' yields an empty name.
            for (int i = 0; i < comp.Length; i++)
            {
                char[] c = comp[i].ToString().ToCharArray();
                List<char> l = new List<char>();
                for (int k = 0; k < c.Length; k++)
                {
                    switch (seq)
                    {
                        case SeqState.Start:

                            if (c[k] == c_Start)
                            {
                                seq = SeqState.Active;
                            }

                            break;

                        case SeqState.Active:

                            if (c[k] == c_End)
                            {
                                seq = SeqState.End;
                            }
                            else
                            {
                                l.Add(c[k]);
                            }
                            break;

                        case SeqState.End:

                            break;
                    }
                }
                // Reset before the next component, otherwise the End state would carry over and
                // every later name would come out empty.
                seq = SeqState.Start;
                char[] o = new char[l.Count];
                for (int u = 0; u < o.Length; u++)
                {
                    o[u] = l[u];
                }
                r[i] = new string(o);
            }
            return r;
        }
        // With no target the result is one empty name, and comp keeps whatever it held before.
        return new string[1] { string.Empty };
    }

    public string[] GetTargetMethodNames()
    {
        if (targetScript != string.Empty)
        {
            System.Type inf = System.Type.GetType(targetScript);

            // Cleared first so that repeated calls do not pile up duplicate entries.
            methodInfo.Clear();

            methodInfo.AddRange(inf.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            
            // Adds each ancestor's own public instance methods, stopping before MonoBehaviour so
            // Unity's inherited API is left out; methods of the most derived class come first.
            // Property accessors are included too, as get_ and set_ entries.
            while (inf.BaseType != typeof(MonoBehaviour))
            {
                inf = inf.BaseType;
                methodInfo.AddRange(inf.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            }

            // methodNames[i] is the name of methodInfo[i], so an index picked from the names is a
            // valid methodSelection; overloads show up as repeated names.
            string[] methodNames = new string[methodInfo.Count];
            for (int i = 0; i < methodInfo.Count; i++)
            {
                methodNames[i] = methodInfo[i].Name;
            }
            return methodNames;
        }
        return new string[1] { string.Empty };
    }

    public System.Type[] GetMethodParameterTypes()
    {
        // Requires methodSelection to be within methodInfo, which only GetTargetMethodNames fills.
        ParameterInfo[] allParametrs = methodInfo[methodSelection].GetParameters();
        System.Type[] returningParamets = new System.Type[allParametrs.Length];
        for(int i = 0; i < allParametrs.Length; i++)
        {
            returningParamets[i] = allParametrs[i].ParameterType;
        }
        return returningParamets;
    }

    public ParameterInfo GetMethodParameterInfo()
    {
        ParameterInfo[] parametersInfo = methodInfo[methodSelection].GetParameters();
        // Returns the single parameter, and null when the method has none or several.
        if(parametersInfo.Length == 1)
        {
            return parametersInfo[0];
        }
        return null;
    }

    public void SetMethodParameters(ParameterType methodParams)
    {
        // When methodSelection is past the collected methods only a warning is logged and
        // parameters is left unchanged.
        if (methodInfo.Count > methodSelection)
        {
            if (methodInfo[methodSelection].GetParameters().Length == 1)
            {
                // The field's current value is captured here, so later edits to objField,
                // intField, floatField or textField only take effect after another call.
                if (methodParams == ParameterType.UnityObject)
                {
                    parameters = new object[1] { objField };
                }
                else if (methodParams == ParameterType.Script)
                {
                    parameters = new object[1] { objField };
                }
                else if (methodParams == ParameterType.Int)
                {
                    parameters = new object[1] { intField };
                }
                else if (methodParams == ParameterType.Float)
                {
                    parameters = new object[1] { floatField };
                }
                else if(methodParams == ParameterType.String)
                {
                    parameters = new object[1] { textField };
                }
            }
            else if(methodInfo[methodSelection].GetParameters().Length > 1)
            {
                Debug.LogError("Method " + methodInfo[methodSelection].Name + " has more that 1 parameter");
            }
        }
        else
        {
            Debug.LogWarning("Method parameters were not able to be set");
        }
    }

    public void InvokeMethod()
    {
        // These warnings do not stop the call; the invocation below still runs with the current
        // selections.
        if(targetScript == string.Empty)
        {
            Debug.LogWarning("Script not set");
        }
        if(targetMethod == string.Empty)
        {
            Debug.LogWarning("Method not set");
        }
        // Invoke throws if the prepared argument does not match the method's parameter type or
        // count.
        methodInfo[methodSelection].Invoke(comp[scriptSelection], parameters);
    }
}
