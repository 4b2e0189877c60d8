// Stand-in for Windows Media Center's UI model (Microsoft.MediaCenter.UI): the model items and data
// sets that MCML pages bind to, and the worker-thread call. Nothing renders MCML or loads an image.
using System.Collections;
using System.ComponentModel;
using System.Threading;

namespace Microsoft.MediaCenter.UI
{
    public delegate void DeferredHandler(object args);

    public static class Application
    {
        /// <summary>Runs worker on a background thread, then completion on that thread.</summary>
        public static void DeferredInvokeOnWorkerThread(DeferredHandler worker, DeferredHandler completion, object args)
        {
            // Media Center calls completion back on the application thread; this stub runs it on
            // the same background thread right after worker.
            Thread thread = new Thread(() => { worker(args); completion(args); });
            thread.IsBackground = true;
            thread.Start();
        }
    }

    public class ModelItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void FirePropertyChanged(string property)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
    }

    public class BooleanChoice : ModelItem
    {
        bool m_value;

        public bool Value
        {
            get { return m_value; }
            set
            {
                if (m_value != value)
                {
                    m_value = value;
                    FirePropertyChanged("Value");
                }
            }
        }
    }

    public class ListDataSet : ModelItem, IEnumerable
    {
        protected readonly ArrayList m_items = new ArrayList();

        public int Count
        {
            get { return m_items.Count; }
        }

        public object this[int index]
        {
            get { return m_items[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }

    public class ArrayListDataSet : ListDataSet
    {
        public void Add(object item)
        {
            m_items.Add(item);
        }

        public void Insert(int index, object item)
        {
            m_items.Insert(index, item);
        }

        public void Remove(object item)
        {
            m_items.Remove(item);
        }

        public void Clear()
        {
            m_items.Clear();
        }
    }

    public struct Size
    {
        /// <summary>
        /// Width and height are dropped here, unlike Media Center's Size, which keeps them as Width
        /// and Height.
        /// </summary>
        public Size(int width, int height) { }
    }

    public struct Color
    {
        public Color(int red, int green, int blue) { }
    }

    public class ImageRequirements
    {
        public ImageRequirements(Size maximumSize) { }
    }

    public class Image
    {
        public Image(string source, ImageRequirements requirements) { }
    }
}
