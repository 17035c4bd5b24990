/*
 * Holds an order's status as an enum value plus a display caption, and raises PropertyChanged for
 * each only when the value actually changes, so bound views refresh. Default captions are fixed
 * German texts looked up by DefaultCaptionForState. The constructor that takes a state uses that
 * lookup, while the parameterless one starts at Unk with the unknown text. Caption is independent
 * after construction, so changing State later leaves the earlier or custom caption in place. Clone
 * and CloneTo copy both values through the setters, which fires notifications on the target.
 */
using System.ComponentModel;

namespace ZalvaRo
{
    public class NGOrderState : INotifyPropertyChanged
    {
        // Target object for state transactions
        public enum OrderStates
        {
            New = 0,
            Pay = 1,
            Prg = 2,
            Prd = 3,
            Pik = 4,
            Wai = 5,
            Pak = 6,
            Cpl = 7,
            Sby = 8,
            Prb = 9,
            Cnc = 10,
            Unk = 11,
            All = 12,
            Unc = 12,
        }

        // Default strings for order state captions
        private const string OrderStateNew = "Neu";
        private const string OrderStatePay = "Auf Bezahlung warten";
        private const string OrderStatePrg = "In Bearbeitung";
        private const string OrderStatePrd = "In Produktion";
        private const string OrderStatePik = "Wird zusammengestellt";
        private const string OrderStatePak = "Versandvorbereitung";
        private const string OrderStateWai = "Beim Lieferanten bestellt";
        private const string OrderStateCpl = "Abgeschlossen";
        private const string OrderStateSby = "Zurückgestellt";
        private const string OrderStatePrb = "Problem";
        private const string OrderStateCnc = "Storniert";
        private const string OrderStateUnk = "Unbekannt";

        private OrderStates state;

        private string caption;


        // Properties
        public string Caption
        {
            get => caption;

            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// Raises notifications for both "State" and "Id", so listeners keyed to either name
        /// refresh when the status moves; assigning the current value raises nothing.
        /// </summary>
        public OrderStates State
        {
            get => state;

            set
            {
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged("State");
                    OnPropertyChanged("Id");
                }
            }
        }


        // Get default caption for a state
        public static string DefaultCaptionForState(OrderStates state)
        {
            // Unk, All and Unc have no case of their own and fall to the default, giving
            // "Unbekannt"; so does any integer cast to OrderStates that matches none of the listed
            // cases.
            switch (state)
            {
                case OrderStates.New:
                    return OrderStateNew;

                case OrderStates.Pay:
                    return OrderStatePay;

                case OrderStates.Prg:
                    return OrderStatePrg;

                case OrderStates.Prd:
                    return OrderStatePrd;

                case OrderStates.Pik:
                    return OrderStatePik;

                case OrderStates.Wai:
                    return OrderStateWai;

                case OrderStates.Pak:
                    return OrderStatePak;

                case OrderStates.Cpl:
                    return OrderStateCpl;

                case OrderStates.Sby:
                    return OrderStateSby;

                case OrderStates.Prb:
                    return OrderStatePrb;

                case OrderStates.Cnc:
                    return OrderStateCnc;

                default:
                    return OrderStateUnk;
            }
        }

        /// <summary>
        /// Recomputed on each read from the current State, so it follows State even after Caption
        /// has been set to something else.
        /// </summary>
        public string DefaultCaption => DefaultCaptionForState(State);

        // Default constructor
        public NGOrderState()
        {
            State = OrderStates.Unk;
            Caption = OrderStateUnk;
        }

        /// <summary>
        /// State is assigned before Caption because DefaultCaption reads State; for example,
        /// OrderStates.Pik yields the caption "Wird zusammengestellt".
        /// </summary>
        public NGOrderState(OrderStates state)
        {
            State = state;
            Caption = DefaultCaption;
        }

        /// <summary>
        /// Starts from an Unk instance and lets CloneTo overwrite both values; the copy has its
        /// own, initially empty, PropertyChanged event and none of the source's subscribers.
        /// </summary>
        public NGOrderState Clone()
        {
            NGOrderState result = new NGOrderState();

            CloneTo(result);

            return result;
        }

        public void CloneTo(NGOrderState other)
        {
            other.State = this.State;
            other.Caption = this.Caption;
        }

        // Notify on property changed

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
