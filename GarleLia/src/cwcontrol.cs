namespace GarleLia
{
	using System.Windows.Forms;
}
