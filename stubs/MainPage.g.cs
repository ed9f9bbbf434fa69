// Stand-in for the code that the Windows Phone build generates from MainPage.xaml: the page's
// named elements, and InitializeComponent, which builds them from the XAML.
namespace BluetoothClientWP8
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class MainPage
    {
        internal TextBox DeviceName;
        internal Button ConnectAppToDeviceButton;
        internal TextBlock BodyDetectionStatus;
        internal Image imagem;
        internal Slider velocidade;
        internal Slider direcao;

        /// <summary>
        ///     Builds the page from MainPage.xaml and finds its named elements.
        /// </summary>
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/BluetoothClientWP8;component/MainPage.xaml", UriKind.Relative));
            this.DeviceName = (TextBox)this.FindName("DeviceName");
            this.ConnectAppToDeviceButton = (Button)this.FindName("ConnectAppToDeviceButton");
            this.BodyDetectionStatus = (TextBlock)this.FindName("BodyDetectionStatus");
            this.imagem = (Image)this.FindName("imagem");
            this.velocidade = (Slider)this.FindName("velocidade");
            this.direcao = (Slider)this.FindName("direcao");
        }
    }
}
