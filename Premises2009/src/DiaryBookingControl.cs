/*
 * Draws one booking as a block inside a diary column, placed vertically by the booking's start and
 * end times within the visible hour range. SetLocation stores that range and the column rectangle,
 * then Reposition sets the control's location and size, and the Paint handler draws a coloured
 * side bar, the template body and a column of status icons. DoTick flips a flash flag that both
 * the painter and the tooltip colour read, so calling it repeatedly makes some icons and warning
 * tooltips blink. Entering or clicking marks the control selected and raises BookingSelected, and
 * moving the mouse over the icon column shows a tooltip for the icon row under the pointer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public partial class DiaryBookingControl : UserControl
	{
		// System properties
		private int BarHeight = 64;
		/// <summary>
		/// Default visible hour range and column rectangle. SetLocation replaces them.
		/// </summary>
		private int StartHour = 9;
		private int EndHour = 22;
		private Rectangle diaryRect = new Rectangle(0,0,100,100);

		// data elements
		public BookingData booking;
		/// <summary>
		/// Taken from the booking's Locations list at the index passed to the constructor.
		/// </summary>
		public LocationData BookingLocation;

		// font information control variables
		private Font fLine0Font = new Font("Arial",12,FontStyle.Bold | FontStyle.Italic);
		private Font fSideBarFont = new Font("Arial",8,FontStyle.Bold);
		private Font fPaidStatusFont = new Font("Arial", 14, FontStyle.Bold);
		/// <summary>
		/// Each font setter invalidates the control so the next paint uses the new font.
		/// </summary>
		public Font Line0Font
		{
			get { return(fLine0Font); }
			set
			{
				fLine0Font = value;
				this.Invalidate();
			}
		}
		public Font SideBarFont
		{
			get { return(fSideBarFont); }
			set
			{
				fSideBarFont = value;
				this.Invalidate();
			}
		}
		public Font PaidStatusFont
		{
			get { return (fPaidStatusFont); }
			set
			{
				fPaidStatusFont = value;
				this.Invalidate();
			}
		}

		public event System.EventHandler BookingSelected;

		// template information
		private CWTemplate template;

		// flashing booking boxes
		private Color flashColor = Color.Black;
		private bool flash = false;

		// flashing tool tips (payment overdue)
		private bool fPaymentOverdue = false;
		/// <summary>
		/// Icon band whose tooltip is showing: 0, 1 or 2 for the rows, or -1 when no tooltip is
		/// showing.
		/// </summary>
		private int LastToolTipType = -1;
		private bool flashToolTip = false;
        private ToolTip BookingToolTip;

		private DateTime fConfirmedOn = CWDateTime.UnassignedDate;
		private string fConfirmedBy = "";

		#region selection control
		
        private bool fControlSelected = false;
        public bool ControlSelected { get { return fControlSelected; } }

		/// <summary>
		/// Lets the owner clear the selection, for example when another booking is selected. It
		/// only repaints if the state actually changes.
		/// </summary>
		public void DropFocus()
		{
			if(fControlSelected)
			{
				fControlSelected = false;
				this.Invalidate();
			}
		}
		
		#endregion
		
		// constructors
		public DiaryBookingControl()
		{
            InitializeComponent();
			this.BackColor = Color.Transparent;
		}

		/// <summary>
		/// Paint and Reposition read booking and template, so a control built with the
		/// parameterless constructor needs them set before it is positioned or shown.
		/// </summary>
		public DiaryBookingControl(BookingData bd, int LocationIndex)
		{
            InitializeComponent();
			
			// populate fields from booking
			this.booking = bd;
			this.BookingLocation = bd.Locations[LocationIndex];
			// The template is read from the shared data path and bound to this booking, then
			// rendered into the body rectangle on each paint.
			template = new CWTemplate(MainForm.Globals.SharedDataPath + "Templates\\booking.txt",bd);
			// Worked out once here. Later ticks and paints reuse this value.
			fPaymentOverdue = booking.IsPaymentOverdue();
            
		}
		
		public void SetLocation(int StartHour, int EndHour, Rectangle diaryRect)
		{
			this.StartHour = StartHour;
			this.EndHour = EndHour;
			this.diaryRect = diaryRect;
			Reposition();
		}
		private void Reposition()
		{
			// Maps clock time linearly onto the column height. With hours 9 to 22 (range 13) and a
			// height of 1300, each hour is 100 px, so a 10:30 start gives (1 + 30/60) * 100 = 150
			// px from the top.
			double range = (double) (this.EndHour - this.StartHour);
			
			int BookingStartPos = (int)(((double)(this.booking.BookingStart.Hour - this.StartHour) +
				(double)this.booking.BookingStart.Minute / 60)*diaryRect.Height / range) ;
			
			// Clamping keeps bookings that start or end outside the visible hours pinned to the
			// column's top or bottom edge.
			if (BookingStartPos < 0) BookingStartPos = 0;
			if (BookingStartPos > diaryRect.Height) BookingStartPos = diaryRect.Height;
			
			int BookingEndPos =(int) (((double)(this.booking.BookingEnd.Hour - this.StartHour) +
				(double)this.booking.BookingEnd.Minute / 60)*diaryRect.Height / range) ;
			
			if (BookingEndPos < 0) BookingEndPos=0;
			if (BookingEndPos > diaryRect.Height) BookingEndPos = diaryRect.Height;
			
			int BookingStart = diaryRect.Top + BookingStartPos;
			int BookingHeight = BookingEndPos - BookingStartPos;
			// The side bar uses the true time span, while the control keeps at least 64 px so the
			// fixed-height body and its three icon rows always fit.
			this.BarHeight = BookingHeight;
			if (BookingHeight < 64) BookingHeight = 64;
			
			this.Location = new Point(diaryRect.Left, BookingStart);
			this.Size = new Size(diaryRect.Width,BookingHeight);
			this.Invalidate();
			
		}
		
		#region paint stuff - private
		private void TabPanelDiaryBooking_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen p = new Pen(Color.Black,1);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			// draw side header
			Rectangle rectangle1 = new Rectangle(0,0,18,BarHeight - 1);
			// The bar text runs along the 18 px strip, so it must fit within BarHeight - 4. The
			// text returned for false is tried first, then the text for true, and the text is left
			// empty if neither fits. With BarHeight 64, any text 60 px or wider is rejected.
			string barText = booking.GetBarString(false);
			SizeF stringSize = e.Graphics.MeasureString(barText,SideBarFont);
			if (stringSize.Width >= BarHeight - 4)
			{
				barText = booking.GetBarString(true);
				stringSize = e.Graphics.MeasureString(barText,SideBarFont);
				if (stringSize.Width >= BarHeight -4)
				{
					barText = "";
				}
			}
			
			Bitmap flag = CWGraphics.MakeSideBitmap2(18,BarHeight - 1,Color.Black,booking.GetBarColor(),SideBarFont,Color.White,barText,StringAlignment.Center);
			e.Graphics.DrawImage(flag,new Point(0,0));
			// A new bitmap is made on every paint, so it is disposed as soon as it has been drawn.
			flag.Dispose();
			e.Graphics.DrawRectangle(p,rectangle1);
				
			// draw the status icons
			int yL0 = 0;
			// The body is always 64 px tall, whatever the control's height. Its icon rows at y 2,
			// 22 and 42 match the tooltip bands 0-20, 20-40 and 40-64 in the MouseMove handler.
			int yL1 = 64;
			
			Rectangle r0 = new Rectangle(18,yL0,this.Width - 19, yL1);
			// create and fill the rectangle 
			
			if(this.fControlSelected)
			{
				e.Graphics.FillRectangle(Brushes.PowderBlue, r0);
			}
			else
			{
				e.Graphics.FillRectangle(Brushes.White, r0);
			}
			template.DrawFromTemplate(e.Graphics, r0);
		
			// draw the confirmed/provisional flag
			if(this.booking.BookingStatus == BookedStatus.Provisional)
			{
				// A provisional booking alternates between two images on each tick. Only confirmed
				// bookings go on to the invoice and payment icons.
				if(flash)
				{
					e.Graphics.DrawImage(MainForm.SystemImages.Images[18],new Point(this.Width - 17, yL0+2));
				}
				else
				{
					e.Graphics.DrawImage(MainForm.SystemImages.Images[19], new Point(this.Width - 17, yL0+2));
				}
			}
			else //confirmed
			{
				e.Graphics.DrawImage(MainForm.SystemImages.Images[20], new Point(this.Width - 17, yL0+2));
				
				// draw the invoiced/not invoiced flag
				if(this.booking.Invoice == null)
				{
					if(flash)
					{
						e.Graphics.DrawImage(MainForm.SystemImages.Images[21], new Point(this.Width - 17, yL0 + 22));
					}
					else
					{
						e.Graphics.DrawImage(MainForm.SystemImages.Images[22], new Point(this.Width - 17, yL0 + 22));
					}
				}
				else // invoiced
				{
					e.Graphics.DrawImage(MainForm.SystemImages.Images[23], new Point(this.Width - 17, yL0 + 22));
					
					// draw the pound icon
                    Brush iconBrush = null;
					Rectangle r2Icon = new Rectangle(this.Width - 18,yL0 + 42,18,22);
					// The brush colour encodes the payment state. A gradient marks part payment
					// below or above the deposit.
					switch(this.booking.PaymentStatus)
					{
						case PaidStatus.Unpaid: // not a single penny paid!
							iconBrush = new SolidBrush(Color.Silver);
							break;
						case PaidStatus.Part_paid_under_deposit:
							iconBrush = new LinearGradientBrush(r2Icon, Color.Silver,Color.Yellow,90);
							break;
						case PaidStatus.Part_paid_over_deposit:
							iconBrush = new LinearGradientBrush(r2Icon, Color.Silver, Color.LightGreen,90);
							break;
						case PaidStatus.Fully_paid:
							iconBrush = new SolidBrush(Color.LightGreen);
							break;
						case PaidStatus.Unknown:
							iconBrush = new SolidBrush(Color.Black);
							break;
					}
					// When payment is overdue, the status brush is swapped for red on alternate
					// ticks. The first brush is disposed before it is replaced.
					if(fPaymentOverdue && flash)
					{
						if(iconBrush != null) iconBrush.Dispose();
						iconBrush = new SolidBrush(Color.Red);
					}
					e.Graphics.DrawString("£",PaidStatusFont,iconBrush,r2Icon,sf);
					iconBrush.Dispose();
				
				}
			}
			e.Graphics.DrawRectangle(p,new Rectangle(r0.Left,r0.Top,r0.Width - 1, r0.Height - 1));
			// The red outline traces the body's top and right edges, steps in at the 64 px line
			// and runs down the side bar and back, surrounding the combined shape of bar and body.
			if(fControlSelected)
			{
				Pen p1 = new Pen(Color.Red,2);
				e.Graphics.DrawLine(p1, 18,yL0 + 1, this.Width - 1, yL0 + 1);
				e.Graphics.DrawLine(p1, this.Width -1,yL0 + 1,this.Width-1,yL1);
				e.Graphics.DrawLine(p1, this.Width -1,yL1,19,yL1);
				e.Graphics.DrawLine(p1,19,yL1,19,this.Height - 1);
				e.Graphics.DrawLine(p1,19,this.Height - 1,1,this.Height - 1);
				e.Graphics.DrawLine(p1,1,this.Height-1,1,1);
				e.Graphics.DrawLine(p1,1,1,19,1);
				e.Graphics.DrawLine(p1,19,1,19,yL0+1);
				p1.Dispose();
			}
			p.Dispose();
			sf.Dispose();
		}
		#endregion
		
		#region tick time events
		/// <summary>
		/// Each call flips flash and repaints. The tooltip background only blinks between red and
		/// the normal colour while the tooltip on show is a warning one.
		/// </summary>
		public void DoTick()
		{

			//flash stuff per tick
			if(flash == false)
			{
				flash = true;
				if((BookingToolTip != null) && flashToolTip)
				{
					BookingToolTip.BackColor = Color.Red;
				}
			}
			else
			{
				flash = false;
				if((BookingToolTip != null) && flashToolTip)
				{
					BookingToolTip.BackColor = SystemColors.Info;
				}
			}
			this.Invalidate();
		}
		#endregion
		
		#region user interaction
		private void TabPanelDiaryBooking_Enter(object sender, System.EventArgs e)
		{
			
			fControlSelected = true;
			this.Invalidate();
			// Both focus entry and a click select the control and notify listeners.
			if(BookingSelected != null)
			{
				BookingSelected(this,new EventArgs());
			}
		}

		private void TabPanelDiaryBooking_Leave(object sender, System.EventArgs e)
		{
			fControlSelected = false;
			this.Invalidate();
		}

		private void TabPanelDiaryBooking_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Tooltips only respond in the 18 px icon column inside the top 64 px. Leaving that
			// area resets LastToolTipType, so coming back re-creates the tooltip.
			if(e.X > (this.Width - 18) && e.Y < 64)
			{
			// show tooltips
			
			// first flag : confirmed or provisional
			if(e.Y < 20)
			{
				// Moving within the same band keeps the tooltip already shown instead of
				// rebuilding it on every mouse move.
				if(LastToolTipType == 0) return;
				if(BookingToolTip != null) BookingToolTip.Dispose();
				BookingToolTip = new ToolTip();
				if(booking.BookingStatus == BookedStatus.Provisional)
				{
					BookingToolTip.ToolTipTitle = "NOT CONFIRMED";
					BookingToolTip.ToolTipIcon = ToolTipIcon.Warning;
					flashToolTip = true;
					BookingToolTip.Show("Booking is awaiting confirmation", this);
				}
				else
				{
					BookingToolTip.ToolTipTitle = "CONFIRMED";
					BookingToolTip.ToolTipIcon = ToolTipIcon.Info;
					flashToolTip = false;
					if(booking.ConfirmedBy != null)
					{
						BookingToolTip.Show("Booking confirmed on " + booking.ConfirmedOn.ToString("dd MMM yyyy") + " by " + booking.ConfirmedBy.Name, this);
					}
					else
					{
						BookingToolTip.Show("Booking confirmed on " + booking.ConfirmedOn.ToString("dd MMM yyyy"),this);
					}
				}
				
				LastToolTipType = 0;
			}
			else if (e.Y >= 20 && e.Y < 40)
			{
				if(LastToolTipType == 1) return;
				if(BookingToolTip != null) BookingToolTip.Dispose();
				// No invoice tooltip for unbooked or provisional bookings, which matches the paint
				// code drawing no invoice icon for them.
				if(booking.BookingStatus == BookedStatus.NotBooked) return;
				if(booking.BookingStatus == BookedStatus.Provisional) return;
				
				BookingToolTip = new ToolTip();
				if(booking.Invoice == null)
				{
					BookingToolTip.ToolTipTitle = "NOT INVOICED";
					BookingToolTip.ToolTipIcon = ToolTipIcon.Warning;
					flashToolTip = true;
					BookingToolTip.Show("This booking is awaiting invoicing.", this);
				}
				else
				{
					BookingToolTip.ToolTipTitle = "INVOICED";
					BookingToolTip.ToolTipIcon = ToolTipIcon.Info;
					flashToolTip = false;
					BookingToolTip.Show("Invoiced on " + booking.Invoice.InvoiceDate.ToString("dd MMM yyyy") + "\nInvoice number " + booking.Invoice.InvoiceNum, this);
				}
				LastToolTipType = 1;
			}
			else if (e.Y >= 40 && e.Y < 64)
			{
				if(LastToolTipType == 2) return;
				if(BookingToolTip != null) BookingToolTip.Dispose();
				// Payment details exist only once an invoice exists, as with the pound icon.
				if(booking.Invoice == null) return;
				
				BookingToolTip = new ToolTip();
				BookingToolTip.ToolTipTitle = "PAYMENT STATUS";
				BookingToolTip.ToolTipIcon = ToolTipIcon.Info;
				
				LastToolTipType = 2;
				// An overdue payment makes this tooltip blink through DoTick.
				flashToolTip = fPaymentOverdue;
				
				string balance = "";
				// The invoice's own balance is added only when something is still owed on it.
				if(booking.Invoice.Balance > 0)
				{
					balance = "\nInvoice balance: " + MainForm.Globals.CurrencySymbol + " " + booking.Invoice.Balance.ToString("0.00");
				}
				
				switch(booking.PaymentStatus)
				{
					case PaidStatus.Unpaid:
						
						BookingToolTip.Show("Unpaid\nBalance: " + MainForm.Globals.CurrencySymbol+ " " 
							+ booking.Balance.ToString("0.00") + balance, this);
						break;
					
					case PaidStatus.Part_paid_under_deposit:
						BookingToolTip.Show("Part paid\nBalance: " + MainForm.Globals.CurrencySymbol + " "
							+ booking.Balance.ToString("0.00") + balance, this);
						break;
					
					case PaidStatus.Part_paid_over_deposit:
						BookingToolTip.Show("Deposit paid\nBalance: " + MainForm.Globals.CurrencySymbol + " "
							+ booking.Balance.ToString("0.00") + balance, this);
						break;
					
					case PaidStatus.Fully_paid:
						BookingToolTip.Show("Fully Paid" + balance,this);
						break;
					
					// An Unknown payment status creates the tooltip but never shows it.
					default:break;
				}
			}
			}
			else // reset the tool tip
			{
				if(BookingToolTip != null)
				{
					BookingToolTip.Dispose();
					BookingToolTip = null;
				}
				LastToolTipType = -1;
			}
		}

		private void TabPanelDiaryBooking_Click(object sender, System.EventArgs e)
		{
			fControlSelected = true;
			this.Invalidate();
			if(BookingSelected != null)
			{
				BookingSelected(this,new EventArgs());
			}
		}
		#endregion

	}
	
	#region PaidStatus string handler
	public class PaidStatusString
	{
		/// <summary>
		/// Entries are looked up by the enum's integer value, so their order must follow the
		/// PaidStatus numbering. A value outside 0 to 4 throws IndexOutOfRangeException.
		/// </summary>
		private static string[] values = {"Unknown", "Unpaid", "Part paid","Part paid (deposit paid)","Fully paid"};
		
		public static string ToString(PaidStatus status)
		{
			return values[(int)status];
		}
	}
	#endregion
}
