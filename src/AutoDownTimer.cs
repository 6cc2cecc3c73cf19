using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
///     Таймер, который от 1 до 0 уменьшается за заданное время (по умолчанию, 5 сек) и запускает переданную в метод action функцию.
///     Можно наделять активными компонентами - отображать в Image(используя параметр Fill Amount), в слайдере и т.д., просто помещая их в соответствующие поля.
///     ResetTimer() - сброс на 1
///     Stop() - остановка на текущем отрезке между 1 и 0 в зависимости от скорости
///     Action() - перезапуск заново от 1 до 0 за время time (по умолчанию 5 сек)
///     Поле delay отвечает за задержку при вызове функции
/// </summary>

public class AutoDownTimer : MonoBehaviour
{
    /// <summary>
    /// Seconds before the drain starts; time is the length of the 1 to 0 drain.
    /// </summary>
    public float delay = 1f;
    public float time = 5f;

    public Slider slider;
    public Image image;

    public bool actionOnStart;
    public UnityEvent actionOnEnable;

    public UnityEvent action;

    private void OnEnable()
    {
        actionOnEnable.Invoke();

        if (actionOnStart)
        {
            Action();
        }
    }

    public void Action()
    {
        Stop();

        if (slider)
        {
            LeanTween.value(gameObject, (value) =>
            {
                slider.value = value;
            }, 1f, 0f, time).setDelay(delay).setOnComplete(() => {
                action.Invoke();
            });
        }

        if (image)
        {
            LeanTween.value(gameObject, (value) =>
            {
                image.fillAmount = value;
            }, 1f, 0f, time).setDelay(delay).setOnComplete(() => {
                // With a slider too, the slider's tween invokes action.
                if (!slider) action.Invoke();
            });
        }
        
    }

    

    public void Stop()
    {
        // Cancels every LeanTween on this GameObject, including ones started by other components.
        LeanTween.cancel(gameObject);
    }

    /// <summary>
    /// Only resets the visuals; it does not start or stop a tween.
    /// </summary>
    public void ResetTimer()
    {
        if (slider)
        {
            slider.value = 1f;
        }

        if (image)
        {
            image.fillAmount = 1;
        }

    }

}
