/*
 * Shows a mask with an animated row of dots while a purchase is in progress. PGIAPManager's
 * billing start and finish events are subscribed only while the object is enabled: start shows the
 * mask and finish hides it. Update adds a dot every 0.3 seconds. Backspace dismisses the mask, and
 * it hides itself once the accumulated show time exceeds 600 seconds.
 */
using UnityEngine;

public class LoadingMaskPanel : MonoBehaviour
{
    public UILabel tipLabel;
    public GameObject maskObject;

    private float currentShowTime;
    private bool showing;

    private float deltaTime;
    private float dotCount;
    private void OnEnable()
    {
        PGIAPManager.OnBillingStart += OnBillingStart;
        PGIAPManager.OnBillingFinished += OnBillingFinished;
    }

    private void OnDisable()
    {
        PGIAPManager.OnBillingStart -= OnBillingStart;
        PGIAPManager.OnBillingFinished -= OnBillingFinished;
    }

    private void OnBillingStart(PayItem _payItem)
    {
        Debug.Log(name + ">>>> OnBillingStart");
        Show(true);
    }
    
    private void OnBillingFinished(PayItem payItem, bool success, string failCode)
    {
        Debug.Log(name + ">>>> OnBillingFinished");
        Show(false);
    }

    void Start()
    {
        // Position is reset and the mask hidden in Start rather than Awake, keeping the existing
        // note that this must happen here.
        transform.localPosition = Vector3.zero; //必须放到这里
        Show(false);
    }

    private void Show(bool _show)
    {
        showing = _show;
        if (maskObject != null)
        {
            maskObject.SetActive(_show);
        }
        if (tipLabel != null)
        {
            tipLabel.gameObject.SetActive(_show);
            tipLabel.text = ".";
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Backspace))
        {
            Show(false);
        }
        
        if (showing)
        {
            currentShowTime += RealTime.deltaTime;
            deltaTime += RealTime.deltaTime;
            // Starting from ".", each tick adds one dot. On the sixth tick dotCount becomes 6, and
            // the label returns to "." in the same frame, so at most six dots are seen.
            if (deltaTime >= 0.3f)
            {
                deltaTime = 0;
                tipLabel.text += ".";
                ++dotCount;
                if (dotCount > 5)
                {
                    tipLabel.text = ".";
                    dotCount = 0;
                }
            }
            // currentShowTime is only reset here, not in Show, so it adds up across successive
            // showings.
            if (currentShowTime > 600) //强制10分钟内必须关闭
            {
                currentShowTime = 0;
                Show(false);                
            }
        }
    }

}
