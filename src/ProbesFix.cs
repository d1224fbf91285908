/*
 * Re-renders the listed reflection probes at start and whenever the options change, each time
 * twice, at 0.05 and 0.5 seconds later, by scheduling Updating through Invoke.
 */
using UnityEngine;

public class ProbesFix : MonoBehaviour
{
    public ReflectionProbe[] probes;

    private void Start()
    {
        UpdateProbes(null);
        OptionsController.Instance.onOptionsChanged += UpdateProbes;
    }

    private void UpdateProbes(OptionsData optionsData)
    {
        Debug.Log("Update Probes");
        Invoke("Updating", 0.05f);
        Invoke("Updating", 0.5f);
    }

    private void Updating()
    {
        foreach (var probe in probes)
        {
            probe.RenderProbe();
        }

    }
}
