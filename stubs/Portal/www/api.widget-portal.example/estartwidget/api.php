{
	"id": 1,
	"category": "news",
	"title": "今日のニュースが届きました",
	"link": "http://start.widget-portal.example/widget/news.html",
	"date": "2026-12-13",
	"update": "2026-12-13 09:00:00",
	"image_flg": 0,
	"new_flg": 1
}
